using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bpla: Bestellübersicht, welche Lieferanten-Auftragsnummern ein Auftrag trägt.
    /// </summary>
    [DataContract]
    public class Bpla : AbbildungBasis
    {
        [DataMember] public byte bpla_mandant { get; set; }
        [DataMember] public int bpla_bestnr { get; set; }
        [DataMember] public short bpla_lfd_nr { get; set; }
        [DataMember] public string bpla_auftragsnr_lieferant { get; set; }
    }
}
