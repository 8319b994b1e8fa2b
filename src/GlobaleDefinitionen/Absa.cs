using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle absa: die Absatzformen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Absa : AbbildungBasis
    {
        [DataMember] public byte absa_mandant { get; set; }
        [DataMember] public string absa_absa { get; set; }
    }
}
