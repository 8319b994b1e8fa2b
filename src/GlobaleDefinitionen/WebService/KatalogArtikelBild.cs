using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Das Bild eines Katalogartikels: Dateiname und Inhalt.
    /// </summary>
    [DataContract]
    public class KatalogArtikelBild
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public byte[] Bild { get; set; }
    }
}
