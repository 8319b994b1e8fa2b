using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Schlüssel eines Artikels im Webkatalog: Artikel und Katalog.
    /// </summary>
    [DataContract]
    public class KatalogArtikelSchluessel
    {
        [DataMember]
        public int ArtikelKey { get; set; }

        [DataMember]
        public int KatalogKey { get; set; }
    }
}
