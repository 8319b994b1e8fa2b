using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle frgg: eine Größe eines Referenzgrößengangs (Herkunft 1 FEDAS, 3 Web, 4 Schuh).
    /// </summary>
    [DataContract]
    public class Frgg : AbbildungBasis
    {
        [DataMember] public string frgg_gg { get; set; }
        [DataMember] public string frgg_refgg { get; set; }
        [DataMember] public byte frgg_herkunft { get; set; }
        [DataMember] public byte frgg_pos_ref { get; set; }
        [DataMember] public string frgg_eingabegroesse { get; set; }
        [DataMember] public string frgg_druckgroesse { get; set; }
    }
}
