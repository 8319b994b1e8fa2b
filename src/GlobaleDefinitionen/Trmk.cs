/*
 * Maps one row of table trmk as a data contract: a trademark code per mandant with its name.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle trmk: eine Handelsmarke.
    /// </summary>
    [DataContract]
    public class Trmk : AbbildungBasis
    {
        [DataMember] public byte trmk_mandant { get; set; }
        [DataMember] public string trmk_trademark { get; set; }
        [DataMember] public string trmk_bez { get; set; }
    }
}
