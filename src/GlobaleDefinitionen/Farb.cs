using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle farb: eine Farbe; farb_standard kennzeichnet die Standardfarbe.
    /// </summary>
    [DataContract]
    public class Farb : AbbildungBasis
    {
        [DataMember] public byte farb_mandant { get; set; }
        [DataMember] public string farb_farbe { get; set; }
        [DataMember] public string farb_bez { get; set; }
        [DataMember] public bool farb_standard { get; set; }
    }
}
