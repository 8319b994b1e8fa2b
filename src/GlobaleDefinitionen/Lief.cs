using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lief: ein Lieferant mit seiner GLN (ILN).
    /// </summary>
    [DataContract]
    public class Lief : AbbildungBasis
    {
        [DataMember] public byte lief_mandant { get; set; }
        [DataMember] public int lief_key_lief { get; set; }
        [DataMember] public string lief_ilnummer { get; set; }
    }
}
