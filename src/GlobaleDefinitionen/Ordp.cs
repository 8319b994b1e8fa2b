/*
 * Maps one position row of table ordp from an order confirmation that has been read in. It also
 * carries properties that are filled from article data during processing. Only members marked
 * DataMember belong to the contract. The key, size, product group, discount and home-currency
 * properties are therefore not serialized.
 */
using System;
using System.Runtime.Serialization;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle ordp: eine Position einer eingelesenen Auftragsbestätigung (LIN ... mit QTY, PRI,
    /// DTM).
    /// </summary>
    [DataContract]
    public class Ordp : AbbildungBasis
    {
        [DataMember] public byte ordp_mandant { get; set; }
        [DataMember] public int ordp_key_ordp { get; set; }
        [DataMember] public int ordp_key_ordk { get; set; }
        [DataMember] public string ordp_ean { get; set; }
        [DataMember] public string ordp_katalognr { get; set; }
        /// <summary>
        /// Unlike ordc_menge, this quantity is not nullable.
        /// </summary>
        [DataMember] public int ordp_menge { get; set; }
        [DataMember] public DateTime? ordp_liefertermin { get; set; }
        [DataMember] public decimal? ordp_ek_brutto { get; set; }
        [DataMember] public decimal? ordp_ek_netto { get; set; }
        [DataMember] public string ordp_ek_waer { get; set; }
        [DataMember] public decimal? ordp_vk_soll { get; set; }
        [DataMember] public string ordp_vk_waer { get; set; }
        /// <summary>
        /// This holds one of the OrdpStatus byte values, for example 0 for open or 9 for booked.
        /// </summary>
        [DataMember] public byte ordp_status { get; set; }

        // Keine Spalten: beim Verarbeiten aus den Artikeldaten ermittelt.
        public int? KeyAgru { get; set; }
        /// <summary>
        /// These are nullable and are not columns of ordp.
        /// </summary>
        public byte? KeyAaus { get; set; }
        public byte? PosRef { get; set; }
        public string Warengruppe { get; set; }
        public LieferantenRabatt LieferantenRabatt { get; set; }
        /// <summary>
        /// These are not nullable, so they read 0 until they are set, unlike the nullable
        /// ordp_ek_brutto, ordp_ek_netto and ordp_vk_soll columns.
        /// </summary>
        public decimal EkBruttoInHauswaehrung { get; set; }
        public decimal EkNettoInHauswaehrung { get; set; }
        public decimal VkSollInHauswaehrung { get; set; }
    }
}
