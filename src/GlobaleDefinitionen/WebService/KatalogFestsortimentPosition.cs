using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Eine Position eines Festsortiments: EAN, Menge und reduzierter Einkaufspreis.
    /// </summary>
    [DataContract]
    public class KatalogFestsortimentPosition
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public int Menge { get; set; }

        [DataMember]
        public decimal ReduzierterEk { get; set; }
    }
}
