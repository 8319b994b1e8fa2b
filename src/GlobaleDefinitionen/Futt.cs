using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle futt: die Futterarten der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Futt : AbbildungBasis
    {
        [DataMember] public byte futt_mandant { get; set; }
        [DataMember] public string futt_futter { get; set; }
    }
}
