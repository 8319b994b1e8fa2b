using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Katalog, aus dem ein Katalogartikel stammt: Nummer, Bezeichnung, Saisonjahr und
    /// Jahreszeitenkennzeichen.
    /// </summary>
    [DataContract]
    public class KatalogArtikelKatalog
    {
        [DataMember]
        public string Nummer { get; set; }

        [DataMember]
        public string Bezeichnung { get; set; }

        [DataMember]
        public short SaisonJahr { get; set; }

        [DataMember]
        public byte Jahreszeitenkennzeichen { get; set; }
    }
}
