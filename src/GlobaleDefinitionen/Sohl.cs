using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle sohl: die Sohlen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Sohl : AbbildungBasis
    {
        [DataMember] public byte sohl_mandant { get; set; }
        [DataMember] public string sohl_sohle { get; set; }
    }
}
