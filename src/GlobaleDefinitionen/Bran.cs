using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bran: die Branchen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Bran : AbbildungBasis
    {
        [DataMember] public byte bran_mandant { get; set; }
        [DataMember] public string bran_branche { get; set; }
    }
}
