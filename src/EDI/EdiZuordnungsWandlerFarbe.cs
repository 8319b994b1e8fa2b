/*
 * Maps one article to an EdiZuordnung for Artikeleigenschaft.Farbe, taking Lieferant from
 * Grunddaten, the original name from Attribute, the Schluessel from Ausfuehrung and the
 * Bezeichnung from Weitere.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

using GlobaleDefinitionen;

// ReSharper disable once CheckNamespace

namespace Implementationen.EDI
{
    public class EdiZuordnungsWandlerFarbe : IEdiZuordnungsWandler
    {
        public EdiZuordnung Wandle(Artikeldaten artikel, Aenderung aenderung)
        {
            // Grunddaten, Attribute, Ausfuehrung and Weitere of artikel must all be set.
            return new EdiZuordnung
                   {
                       Artikeleigenschaft = Artikeleigenschaft.Farbe,
                       Lieferant = artikel.Grunddaten.agru_key_lief,
                       OriginalBezeichnung = artikel.Attribute.attr_farb_bez,
                       Schluessel = artikel.Ausfuehrung.aaus_farbe,
                       Bezeichnung = artikel.Weitere.farb_bez
                   };
        }
    }
}
