using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle fedas: die gültigen FEDAS-Warengruppencodes.
    /// </summary>
    [DataContract]
    public class Fedas : AbbildungBasis
    {
        [DataMember] public string fedas_fedas { get; set; }
        [DataMember] public string fedas_bez { get; set; }
    }
}
