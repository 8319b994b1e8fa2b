using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Eine Größe eines Katalogartikels: EAN, Position im Größengang, Größe und FEDAS-Größe.
    /// </summary>
    [DataContract]
    public class KatalogArtikelGroesse : IArtikelGroesse
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public int PosRef { get; set; }

        [DataMember]
        public string Groesse { get; set; }

        [DataMember]
        public string FedasGroesse { get; set; }
    }
}
