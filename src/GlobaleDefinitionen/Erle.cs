using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle erle: die Erlebniskollektionen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Erle : AbbildungBasis
    {
        [DataMember] public byte erle_mandant { get; set; }
        [DataMember] public string erle_erlebnis { get; set; }
    }
}
