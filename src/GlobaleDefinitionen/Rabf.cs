using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Rabatt eines Lieferanten (Tabelle rabf) im Standard-Rabattmodell; die Rabatte eines
    /// Lieferanten werden addiert.
    /// </summary>
    [DataContract]
    public class Rabf : AbbildungBasis
    {
        [DataMember] public byte rabf_mandant { get; set; }
        [DataMember] public int rabf_key_lief { get; set; }
        [DataMember] public byte rabf_lfdnr { get; set; }
        [DataMember] public decimal rabf_rabatt { get; set; }
    }
}
