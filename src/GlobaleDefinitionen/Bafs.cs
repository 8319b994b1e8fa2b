using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bafs: die Menge je Größe eines Sortiments in einer Auftragsposition.
    /// </summary>
    [DataContract]
    public class Bafs : AbbildungBasis
    {
        [DataMember] public byte bafs_mandant { get; set; }
        [DataMember] public int bafs_bestnr { get; set; }
        [DataMember] public short bafs_lfd_nr { get; set; }
        [DataMember] public byte bafs_pos_ref { get; set; }
        [DataMember] public int bafs_key_agru { get; set; }
        [DataMember] public decimal? bafs_menge { get; set; }
    }
}
