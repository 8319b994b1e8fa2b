using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle rabf: ein Rabatt eines Lieferanten (Prozent), in der Reihenfolge der Anwendung;
    /// im Standard-Rabattmodell werden die Rabatte eines Lieferanten addiert.
    /// </summary>
    [DataContract]
    public class Rabf : AbbildungBasis
    {
        [DataMember] public byte rabf_mandant { get; set; }
        [DataMember] public int rabf_key_lief { get; set; }
        [DataMember] public short rabf_reihenfolge { get; set; }
        [DataMember] public decimal rabf_rabatt { get; set; }
        [DataMember] public string rabf_bezeichnung { get; set; }
    }
}
