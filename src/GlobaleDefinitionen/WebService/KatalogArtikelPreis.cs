using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Preis eines Katalogartikels zu einer EAN: Einkauf und Verkauf in ihren Währungen. Die
    /// Beträge in Hauswährung und der Kurs werden beim Import errechnet.
    /// </summary>
    [DataContract]
    public class KatalogArtikelPreis
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public decimal Ek { get; set; }

        [DataMember]
        public string EkWaehrung { get; set; }

        [DataMember]
        public decimal Vk { get; set; }

        [DataMember]
        public string VkWaehrung { get; set; }

        [DataMember]
        public decimal EkInHauswaehrung { get; set; }

        [DataMember]
        public decimal VkInHauswaehrung { get; set; }

        [DataMember]
        public decimal Kurs { get; set; }
    }
}
