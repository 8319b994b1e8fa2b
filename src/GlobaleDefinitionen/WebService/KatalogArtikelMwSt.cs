using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Mehrwertsteuer eines Katalogartikels; Typ ist ihre Bezeichnung im Katalog.
    /// </summary>
    [DataContract]
    public class KatalogArtikelMwSt
    {
        [DataMember]
        public string Typ { get; set; }
    }
}
