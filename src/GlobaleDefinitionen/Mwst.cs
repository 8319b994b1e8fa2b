using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Mehrwertsteuersatz (Tabelle mwst) mit dem Typ seines Kennzeichens (Tabelle mwkz).
    /// </summary>
    [DataContract]
    public class Mwst : AbbildungBasis
    {
        [DataMember] public byte mwst_mandant { get; set; }
        [DataMember] public short mwst_key_mwkz { get; set; }
        [DataMember] public decimal mwst_proz { get; set; }
        [DataMember] public short mwkz_mwst_typ { get; set; }
    }
}
