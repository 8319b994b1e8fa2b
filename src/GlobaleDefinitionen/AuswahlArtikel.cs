using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Treffer der Artikelsuche im Webkatalog: Lieferant und Hersteller (GLN und
    /// Kurzbezeichnung), EAN, eigene Artikelnummer und die Schlüssel im Katalog.
    /// </summary>
    [DataContract]
    public class AuswahlArtikel
    {
        [DataMember]
        public string LieferantenGln { get; set; }

        [DataMember]
        public string HerstellerGln { get; set; }

        [DataMember]
        public string LieferantenKurzBez { get; set; }

        [DataMember]
        public string HerstellerKurzBez { get; set; }

        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public string Artikelnummer { get; set; }

        [DataMember]
        public int ArtikelKey { get; set; }

        [DataMember]
        public int KatalogKey { get; set; }
    }
}
