using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Eine Eigenschaft eines Katalogartikels (Farbe, Material, Warengruppe ...): ihr Typ, ihre
    /// Kennung, ihre Bezeichnung und ihr Wert.
    /// </summary>
    [DataContract]
    public class KatalogArtikelEigenschaft
    {
        [DataMember]
        public string Typ { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Bezeichnung { get; set; }

        [DataMember]
        public string Wert { get; set; }
    }
}
