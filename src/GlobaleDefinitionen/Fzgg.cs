using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle fzgg: ordnet einer FEDAS-Warengruppe ihre Referenzgrößengänge zu.
    /// </summary>
    [DataContract]
    public class Fzgg : AbbildungBasis
    {
        [DataMember] public string fzgg_fedas { get; set; }
        [DataMember] public string fzgg_refgg { get; set; }
    }
}
