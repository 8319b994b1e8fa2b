using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle arau: der Aufbau der Artikelnummer je Geschäftsbereich, eine Zeile je Eigenschaft
    /// mit Position und Stellenzahl.
    /// </summary>
    [DataContract]
    public class Arau : AbbildungBasis
    {
        [DataMember] public byte arau_mandant { get; set; }
        [DataMember] public int arau_key_gebe { get; set; }
        [DataMember] public byte arau_pos { get; set; }
        [DataMember] public string arau_eigenschaft { get; set; }
        [DataMember] public byte arau_laenge { get; set; }
    }
}
