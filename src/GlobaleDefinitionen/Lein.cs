using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lein: die Einstellungen eines Lieferanten (Lieferant 0: für alle).
    /// </summary>
    [DataContract]
    public class Lein : AbbildungBasis
    {
        [DataMember] public byte lein_mandant { get; set; }
        [DataMember] public int lein_key_lief { get; set; }
        [DataMember] public int lein_key_vert { get; set; }
        [DataMember] public int lein_eans_nach_x_monaten_loeschen { get; set; }
    }
}
