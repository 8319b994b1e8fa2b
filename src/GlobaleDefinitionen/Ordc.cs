/*
 * Maps one row of table ordc as a serializable data contract. Each row records one change that an
 * order confirmation made to an order. It holds only data: keys linking it to the confirmation,
 * the order and the article, and nullable value fields that can stay empty independently of each
 * other.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle ordc: eine Änderung, die eine Auftragsbestätigung an einem Auftrag vorgenommen hat.
    /// </summary>
    [DataContract]
    public class Ordc : AbbildungBasis
    {
        [DataMember] public byte ordc_mandant { get; set; }
        [DataMember] public int ordc_key_ordc { get; set; }
        /// <summary>
        /// This links the change to its confirmation header, the Ordk row with the same
        /// ordk_key_ordk.
        /// </summary>
        [DataMember] public int ordc_key_ordk { get; set; }
        [DataMember] public int ordc_bestnr { get; set; }
        [DataMember] public short ordc_lfd_nr { get; set; }
        /// <summary>
        /// This is the same article key pair that NosArtikelschluessel compares.
        /// </summary>
        [DataMember] public int ordc_key_agru { get; set; }
        [DataMember] public byte ordc_key_aaus { get; set; }
        [DataMember] public int ordc_key_fili { get; set; }
        [DataMember] public byte ordc_pos_ref { get; set; }
        /// <summary>
        /// Only the changed values need to be set; the others may be null.
        /// </summary>
        [DataMember] public decimal? ordc_menge { get; set; }
        [DataMember] public DateTime? ordc_liefertermin { get; set; }
        [DataMember] public decimal? ordc_ek_lief { get; set; }
        [DataMember] public decimal? ordc_ek_brutto { get; set; }
        [DataMember] public decimal? ordc_ek_netto { get; set; }
        [DataMember] public decimal? ordc_vk_soll { get; set; }
        [DataMember] public decimal? ordc_kurs { get; set; }
        [DataMember] public string ordc_waer { get; set; }
        [DataMember] public DateTime? ordc_anlagedatum { get; set; }
    }
}
