/*
 * Maps one row of table impa for serialization. An import article belongs to an import head
 * through impa_key_impk, and its sizes in Impg point back to it through impg_key_impk and
 * impg_key_impa. The row carries the supplier's texts for article group, colour, season and
 * trademark beside their codes, together with the VAT type, the rate and an optional tax key.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle impa: ein Importartikel (eine Farbe eines Modells) eines Importkopfs.
    /// </summary>
    [DataContract]
    public class Impa : AbbildungBasis
    {
        [DataMember] public byte impa_mandant { get; set; }
        /// <summary>
        /// Links the article to Impk.impk_key_impk; an Impg row repeats this value together with
        /// impa_key_impa to find its article.
        /// </summary>
        [DataMember] public int impa_key_impk { get; set; }
        [DataMember] public int impa_key_impa { get; set; }
        [DataMember] public string impa_aktion { get; set; }
        [DataMember] public string impa_gln_hersteller { get; set; }
        [DataMember] public string impa_warengrp { get; set; }
        [DataMember] public string impa_warengrp_bez { get; set; }
        [DataMember] public string impa_lianr { get; set; }
        [DataMember] public string impa_libez { get; set; }
        [DataMember] public string impa_farbe { get; set; }
        [DataMember] public string impa_farbe_bez { get; set; }
        [DataMember] public int? impa_key_saison { get; set; }
        [DataMember] public string impa_sais_bez { get; set; }
        [DataMember] public int? impa_jzkz { get; set; }
        [DataMember] public string impa_trademark { get; set; }
        [DataMember] public string impa_trademark_bez { get; set; }
        [DataMember] public short impa_mwst_typ { get; set; }
        [DataMember] public decimal impa_mwst_satz { get; set; }
        /// <summary>
        /// This key is nullable; a Mwkz row pairs such a key with a VAT type of the kind stored in
        /// impa_mwst_typ.
        /// </summary>
        [DataMember] public short? impa_key_mwkz { get; set; }
        [DataMember] public string impa_beschreibung { get; set; }
        [DataMember] public string impa_onlineshop_beschreibung { get; set; }
        [DataMember] public byte impa_status { get; set; }
        [DataMember] public byte impa_editor { get; set; }
        [DataMember] public DateTime impa_editdat { get; set; }
    }
}
