/*
 * Maps one article to an EdiZuordnung for Artikeleigenschaft.Warengruppe, taking both Lieferant
 * and Schluessel from Grunddaten, the original name from Attribute and the Bezeichnung from
 * Weitere.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

using GlobaleDefinitionen;

// ReSharper disable once CheckNamespace

namespace Implementationen.EDI
{
    public class EdiZuordnungsWandlerWarengruppe : IEdiZuordnungsWandler
    {
        public EdiZuordnung Wandle(Artikeldaten artikel, Aenderung aenderung)
        {
            // Unlike the other mappings, this one does not read Ausfuehrung, so only Grunddaten,
            // Attribute and Weitere need to be set.
            return new EdiZuordnung
                   {
                       Artikeleigenschaft = Artikeleigenschaft.Warengruppe,
                       Lieferant = artikel.Grunddaten.agru_key_lief,
                       OriginalBezeichnung = artikel.Attribute.attr_oeas,
                       Schluessel = artikel.Grunddaten.agru_warengrp,
                       Bezeichnung = artikel.Weitere.wgru_bez
                   };
        }
    }
}
