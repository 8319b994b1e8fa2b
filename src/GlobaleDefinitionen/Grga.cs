using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle grga: ein Größengang; grga_gg_herkunft ist der FEDAS-Größengang, aus dem er erzeugt wurde.
    /// </summary>
    [DataContract]
    public class Grga : AbbildungBasis
    {
        [DataMember] public byte grga_mandant { get; set; }
        [DataMember] public string grga_gg { get; set; }
        [DataMember] public string grga_gg_herkunft { get; set; }
        [DataMember] public string grga_refgg { get; set; }
        [DataMember] public byte grga_herkunft { get; set; }
        [DataMember] public byte grga_editor { get; set; }
        [DataMember] public DateTime? grga_editdat { get; set; }
    }
}
