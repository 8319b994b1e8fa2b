using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle akez: die Zuordnung einer Gruppe von Einkaufskonditionen (akek) zu
    /// Dispositionen (bpag_key_akez).
    /// </summary>
    [DataContract]
    public class Akez : AbbildungBasis
    {
        [DataMember] public byte akez_mandant { get; set; }
        [DataMember] public int akez_key_akez { get; set; }
        [DataMember] public DateTime? akez_editdat { get; set; }
    }
}
