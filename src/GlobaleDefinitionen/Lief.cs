using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lief: der Lieferant (Schlüssel, ILN/GLN, Kurzbezeichnung, Lieferantennummer).
    /// </summary>
    [DataContract]
    public class Lief : AbbildungBasis
    {
        [DataMember] public int lief_key_lief { get; set; }
        [DataMember] public string lief_ilnummer { get; set; }
        [DataMember] public string lief_kurz { get; set; }
        [DataMember] public string lief_lief { get; set; }
    }
}
