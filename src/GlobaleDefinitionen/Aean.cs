using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle aean: eine EAN einer Größe (Positionsreferenz) einer Artikelausführung.
    /// </summary>
    [DataContract]
    public class Aean : AbbildungBasis
    {
        [DataMember] public byte aean_mandant { get; set; }
        [DataMember] public int aean_key_agru { get; set; }
        [DataMember] public byte aean_key_aaus { get; set; }
        [DataMember] public byte aean_pos_ref { get; set; }
        [DataMember] public short aean_counter { get; set; }
        [DataMember] public string aean_ean13 { get; set; }
        [DataMember] public string aean_originalgroesse { get; set; }
        [DataMember] public int? aean_key_lief { get; set; }
        [DataMember] public DateTime aean_editdat { get; set; }

        /// <summary>
        /// Die FEDAS-Größe der EAN aus dem Katalog (keine Spalte); aus ihr wird die Größe gesucht.
        /// </summary>
        [DataMember] public string FedasGroesse { get; set; }

        /// <summary>Die EAN ohne führende Nullen (aean_ean13).</summary>
        public string aean_ean13_bereinigt => Extensions.Erweiterungen.EntferneFuehrendeNullen(aean_ean13);
    }
}
