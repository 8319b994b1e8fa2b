/*
 * Maps one row of table stkz as a serializable data contract. It holds a numeric key, a code
 * string and a name.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle stkz: ein Sortimentskennzeichen.
    /// </summary>
    [DataContract]
    public class Stkz : AbbildungBasis
    {
        [DataMember] public byte stkz_mandant { get; set; }
        [DataMember] public int stkz_key_stkz { get; set; }
        [DataMember] public string stkz_stkz { get; set; }
        [DataMember] public string stkz_bez { get; set; }
    }
}
