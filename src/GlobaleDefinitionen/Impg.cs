/*
 * Maps one row of table impg for serialization: one size of an import article, found through
 * impg_key_impk and impg_key_impa, with its EAN and prices. The purchase side and the sales side
 * each name their own currency and an optional rate.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle impg: eine Größe eines Importartikels mit EAN und Preisen.
    /// </summary>
    [DataContract]
    public class Impg : AbbildungBasis
    {
        [DataMember] public byte impg_mandant { get; set; }
        [DataMember] public int impg_key_impk { get; set; }
        [DataMember] public int impg_key_impa { get; set; }
        [DataMember] public int impg_key_impg { get; set; }
        [DataMember] public string impg_ean { get; set; }
        [DataMember] public string impg_groesse { get; set; }
        [DataMember] public string impg_ek_waehrung { get; set; }
        [DataMember] public decimal? impg_ek_kurs { get; set; }
        [DataMember] public string impg_vk_waehrung { get; set; }
        [DataMember] public decimal? impg_vk_kurs { get; set; }
        /// <summary>
        /// All three prices are nullable, so a size can arrive without a purchase or sales price,
        /// and any calculation must handle null first.
        /// </summary>
        [DataMember] public decimal? impg_ek_netto { get; set; }
        [DataMember] public decimal? impg_vk_soll { get; set; }
        [DataMember] public decimal? impg_vk_mond { get; set; }
        [DataMember] public byte impg_status { get; set; }
        [DataMember] public byte impg_editor { get; set; }
        [DataMember] public DateTime impg_editdat { get; set; }
    }
}
