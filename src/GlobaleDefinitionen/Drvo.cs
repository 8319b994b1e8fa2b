using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle drvo: die Druckvorgabe einer Filiale für Dispositionen (Filiale 0: für alle).
    /// </summary>
    [DataContract]
    public class Drvo : AbbildungBasis
    {
        [DataMember] public byte drvo_mandant { get; set; }
        [DataMember] public int drvo_key_fili { get; set; }
        [DataMember] public string drvo_referenz { get; set; }
    }
}
