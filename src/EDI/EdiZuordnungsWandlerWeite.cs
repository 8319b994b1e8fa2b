/*
 * Maps one article to an EdiZuordnung for Artikeleigenschaft.Weite, taking Lieferant from
 * Grunddaten, the original name from Attribute, the Schluessel from Ausfuehrung and the
 * Bezeichnung from Weitere.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

using GlobaleDefinitionen;

// ReSharper disable once CheckNamespace

namespace Implementationen.EDI
{
    public class EdiZuordnungsWandlerWeite : IEdiZuordnungsWandler
    {
        public EdiZuordnung Wandle(Artikeldaten artikel, Aenderung aenderung)
        {
            // Grunddaten, Attribute, Ausfuehrung and Weitere of artikel must all be set.
            return new EdiZuordnung
                   {
                       Artikeleigenschaft = Artikeleigenschaft.Weite,
                       Lieferant = artikel.Grunddaten.agru_key_lief,
                       OriginalBezeichnung = artikel.Attribute.attr_weite_bez,
                       Schluessel = artikel.Ausfuehrung.aaus_weite,
                       Bezeichnung = artikel.Weitere.weit_bez
                   };
        }
    }
}
