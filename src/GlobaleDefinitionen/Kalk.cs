/*
 * Maps one row of table kalk for serialization: a sales calculation per article group and
 * supplier, with a starting amount, a calculation value, an addition flag and a multiplier.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Zeile der Verkaufskalkulationen (Tabelle kalk), siehe VkKalkulation.
    /// </summary>
    [DataContract]
    public class Kalk : AbbildungBasis
    {
        [DataMember] public byte kalk_mandant { get; set; }
        [DataMember] public int kalk_key_kalk { get; set; }
        [DataMember] public string kalk_warengrp { get; set; }
        [DataMember] public int kalk_key_lief { get; set; }
        /// <summary>
        /// The stage of a calculation is chosen by purchase price, netto or brutto, as
        /// KalkulationsBerechnungsart specifies.
        /// </summary>
        [DataMember] public decimal kalk_ab { get; set; }
        [DataMember] public decimal kalk_kalkulation { get; set; }
        [DataMember] public bool kalk_zugabe { get; set; }
        [DataMember] public decimal kalk_multiplikator { get; set; }
    }
}
