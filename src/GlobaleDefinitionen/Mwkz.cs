using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle mwkz: ein Mehrwertsteuerkennzeichen mit seinem Mehrwertsteuertyp.
    /// </summary>
    [DataContract]
    public class Mwkz : AbbildungBasis
    {
        [DataMember] public short mwkz_key_mwkz { get; set; }
        [DataMember] public short mwkz_mwst_typ { get; set; }
    }
}
