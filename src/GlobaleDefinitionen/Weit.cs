using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle weit: die Weiten der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Weit : AbbildungBasis
    {
        [DataMember] public byte weit_mandant { get; set; }
        [DataMember] public string weit_weite { get; set; }
        [DataMember] public string weit_bez { get; set; }
    }
}
