using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle matr: die Materialien der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Matr : AbbildungBasis
    {
        [DataMember] public byte matr_mandant { get; set; }
        [DataMember] public string matr_matr { get; set; }
        [DataMember] public string matr_bez { get; set; }
    }
}
