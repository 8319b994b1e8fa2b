using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle prla: eine Preislage, der Bereich der Verkaufspreise von prla_von bis prla_bis.
    /// </summary>
    [DataContract]
    public class Prla : AbbildungBasis
    {
        [DataMember] public byte prla_mandant { get; set; }
        [DataMember] public short prla_preislage { get; set; }
        [DataMember] public decimal prla_von { get; set; }
        [DataMember] public decimal prla_bis { get; set; }
    }
}
