using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Währung (Tabelle waer) mit ihrer Bezeichnung.
    /// </summary>
    [DataContract]
    public class Waer : AbbildungBasis
    {
        [DataMember] public byte waer_mandant { get; set; }
        [DataMember] public string waer_waer { get; set; }
        [DataMember] public string waer_bez { get; set; }
    }
}
