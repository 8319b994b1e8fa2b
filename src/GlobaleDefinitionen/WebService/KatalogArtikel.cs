/*
 * Holds one web catalog article as returned by IArtikelService, for example from
 * HoleKatalogArtikel or inside ArtikelSucheErgebnis. It is plain data without logic. The supplier
 * and the manufacturer each have a GLN and their own order number. Sizes, prices, properties and
 * fixed assortments are lists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Artikel des Webkatalogs mit Lieferant und Hersteller, Bestellnummern, Größen, Preisen,
    /// Eigenschaften, Festsortimenten und Bild. Ean trägt die EAN, über die er gesucht wurde.
    /// </summary>
    [DataContract]
    public class KatalogArtikel
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public string LieferantenGln { get; set; }

        [DataMember]
        public string HerstellerGln { get; set; }

        /// <summary>
        /// This is the supplier's order number; HerstellerBestellNr is the manufacturer's own
        /// number, paired with HerstellerGln.
        /// </summary>
        [DataMember]
        public string LieferantenBestellNr { get; set; }

        [DataMember]
        public string HerstellerBestellNr { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string Ausfuehrung { get; set; }

        [DataMember]
        public string Warengruppe { get; set; }

        [DataMember]
        public string Fedas { get; set; }

        [DataMember]
        public string FedasGg { get; set; }

        [DataMember]
        public string ExakteEigenschaften { get; set; }

        [DataMember]
        public KatalogArtikelKatalog Katalog { get; set; }

        [DataMember]
        public KatalogArtikelMwSt MwSt { get; set; }

        [DataMember]
        public KatalogArtikelBild Bild { get; set; }

        /// <summary>
        /// The service methods return arrays, but these nested collections are List types.
        /// </summary>
        [DataMember]
        public List<KatalogArtikelGroesse> Groessen { get; set; }

        [DataMember]
        public List<KatalogArtikelPreis> Preise { get; set; }

        [DataMember]
        public List<KatalogArtikelEigenschaft> Eigenschaften { get; set; }

        [DataMember]
        public List<KatalogFestsortiment> Sortimente { get; set; }
    }
}
