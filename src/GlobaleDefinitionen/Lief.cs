using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lief: ein Lieferant (oder Hersteller) mit seiner ILN.
    /// </summary>
    [DataContract]
    public class Lief : AbbildungBasis
    {
        [DataMember] public byte lief_mandant { get; set; }
        [DataMember] public int lief_key_lief { get; set; }
        [DataMember] public string lief_ilnummer { get; set; }
        [DataMember] public string lief_kurz { get; set; }
        [DataMember] public string lief_waer { get; set; }
        [DataMember] public string lief_lief { get; set; }
    }
}
