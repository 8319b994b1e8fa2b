using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Artikel einer Ergebnisliste (Bilder-Download, Import aus dem Webkatalog) mit seinem
    /// Vorschaubild.
    /// </summary>
    [DataContract]
    public class ListenArtikel
    {
        [DataMember]
        public int ArtikelKey { get; set; }

        [DataMember]
        public string Artikelnummer { get; set; }

        [DataMember]
        public byte[] Bild { get; set; }

        [DataMember]
        public string Modell { get; set; }

        [DataMember]
        public string HerstellerKurzBez { get; set; }

        [DataMember]
        public string BestellNrHersteller { get; set; }

        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public Bestellkonditionen Bestellkonditionen { get; set; }
    }
}
