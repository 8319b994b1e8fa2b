/*
 * Maps one row of the business area table gebe. gebe_fedas is nullable, so a row may leave it
 * unset.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle gebe: ein Geschäftsbereich.
    /// </summary>
    [DataContract]
    public class Gebe : AbbildungBasis
    {
        [DataMember] public byte gebe_mandant { get; set; }
        [DataMember] public int gebe_key_gebe { get; set; }
        [DataMember] public string gebe_bez { get; set; }
        [DataMember] public bool? gebe_fedas { get; set; }
        [DataMember] public short gebe_len_wgru { get; set; }
    }
}
