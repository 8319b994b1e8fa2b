using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bpag: Menge und Preise einer Auftragsposition je Filiale und Größe.
    /// </summary>
    [DataContract]
    public class Bpag : AbbildungBasis
    {
        [DataMember] public byte bpag_mandant { get; set; }
        [DataMember] public int bpag_bestnr { get; set; }
        [DataMember] public short bpag_lfd_nr { get; set; }
        [DataMember] public int bpag_key_fili { get; set; }
        [DataMember] public byte bpag_pos_ref { get; set; }
        [DataMember] public int bpag_key_agru { get; set; }
        [DataMember] public byte bpag_key_aaus { get; set; }
        [DataMember] public decimal bpag_menge { get; set; }
        [DataMember] public decimal? bpag_eing_menge { get; set; }
        [DataMember] public decimal bpag_ek { get; set; }
        [DataMember] public decimal bpag_ek_brutto { get; set; }
        [DataMember] public decimal bpag_ek_kosten { get; set; }
        [DataMember] public decimal bpag_ek_lief { get; set; }
        [DataMember] public decimal bpag_vk_soll_brutto { get; set; }
        [DataMember] public int? bpag_key_akez { get; set; }
        [DataMember] public DateTime bpag_liefzeit { get; set; }

        /// <summary>
        /// Die noch offene (nicht eingegangene) Menge; keine Spalte, wird beim Verteilen gesetzt.
        /// </summary>
        public int OffeneDispo { get; set; }
    }
}
