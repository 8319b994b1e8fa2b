/*
 * Holds the order conditions of one article at its supplier as a data contract. The parameterless
 * constructor leaves every field at its default. The second constructor copies the keys, product
 * group and prices from existing article data. It also copies the condition-group percent, but
 * only when that data is an Artikel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Bestellkonditionen eines Artikels beim Lieferanten: Schlüssel, Verpackungseinheiten,
    /// Mindestmenge und -wert, letzter Bestelltermin, Preise und Festsortimente.
    /// </summary>
    [DataContract]
    public class Bestellkonditionen
    {
        public Bestellkonditionen()
        {
        }

        /// <summary>
        /// Konditionen mit den Schlüsseln, der Konditionsgruppe und den Preisen eines vorhandenen
        /// Artikels.
        /// </summary>
        public Bestellkonditionen(Artikeldaten artikeldaten)
        {
            // Grunddaten and Ausfuehrung must be set, or the constructor throws a
            // NullReferenceException. The supplier key comes from Grunddaten, not from the
            // Ausfuehrung.
            KeyAgru = artikeldaten.Grunddaten.agru_key_agru;
            KeyAaus = artikeldaten.Ausfuehrung.aaus_key_aaus;
            KeyLief = artikeldaten.Grunddaten.agru_key_lief;
            Warengruppe = artikeldaten.Grunddaten.agru_warengrp;
            Artikelpreise = artikeldaten.Artikelpreise;
            // Only the Artikel subtype carries the condition-group percent; for any other
            // Artikeldaten it stays null.
            var artikel = artikeldaten as Artikel;
            if (artikel != null)
            {
                KonditionsgruppenProzent = artikel.KonditionsgruppenProzent;
            }
        }

        [DataMember] public int KeyAgru { get; set; }
        [DataMember] public byte KeyAaus { get; set; }
        [DataMember] public int KeyLief { get; set; }
        [DataMember] public string Lieferant { get; set; }
        [DataMember] public int? KeyKond { get; set; }
        [DataMember] public decimal? KonditionsgruppenProzent { get; set; }
        [DataMember] public bool NosFaehig { get; set; }
        [DataMember] public string KatalogNummer { get; set; }
        [DataMember] public string Warengruppe { get; set; }
        [DataMember] public decimal Vpe1 { get; set; }
        [DataMember] public decimal Vpe2 { get; set; }
        [DataMember] public decimal Vpe3 { get; set; }
        [DataMember] public decimal Vpe4 { get; set; }
        [DataMember] public decimal Vpe5 { get; set; }
        [DataMember] public decimal Vpe6 { get; set; }
        [DataMember] public decimal Mindestbestellmenge { get; set; }
        [DataMember] public decimal Mindestbestellwert { get; set; }
        [DataMember] public DateTime? LetzteBestellungBis { get; set; }
        [DataMember] public Artikelpreise Artikelpreise { get; set; }
        /// <summary>
        /// Neither constructor creates this list, so it stays null until a caller assigns it.
        /// </summary>
        [DataMember] public IList<ArtikelSortiment> Sortimente { get; set; }
    }
}
