/*
 * Data contract for one aaus row, with properties named after its columns; it keeps the base
 * class's null Kennzeichen and Schluessel and its empty Bezeichnung.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle aaus: eine Ausführung (Farbe) eines Artikels.
    /// </summary>
    [DataContract]
    public class Aaus : AbbildungBasis
    {
        [DataMember] public byte aaus_mandant { get; set; }
        [DataMember] public int aaus_key_agru { get; set; }
        /// <summary>
        /// A byte, so it holds 0 to 255; Abes.abes_key_aaus has the same type.
        /// </summary>
        [DataMember] public byte aaus_key_aaus { get; set; }
        [DataMember] public string aaus_imp_art { get; set; }
        [DataMember] public string aaus_farbe { get; set; }
        [DataMember] public string aaus_farbbez { get; set; }
        /// <summary>
        /// Not nullable, so an unset value is DateTime.MinValue, unlike the nullable aaus_editdat.
        /// </summary>
        [DataMember] public DateTime aaus_anlagedatum { get; set; }
        [DataMember] public string aaus_lianr { get; set; }
        [DataMember] public string aaus_eigenschaft1 { get; set; }
        [DataMember] public string aaus_lief_farb_nr { get; set; }
        [DataMember] public string aaus_lief_marke { get; set; }
        [DataMember] public string aaus_absa { get; set; }
        [DataMember] public string aaus_form { get; set; }
        [DataMember] public string aaus_futter { get; set; }
        [DataMember] public string aaus_katalognr { get; set; }
        [DataMember] public string aaus_lagerplatz { get; set; }
        [DataMember] public string aaus_matr { get; set; }
        [DataMember] public string aaus_ordernr { get; set; }
        [DataMember] public string aaus_sohle { get; set; }
        [DataMember] public string aaus_weite { get; set; }
        [DataMember] public string aaus_eigenschaft2 { get; set; }
        [DataMember] public string aaus_bild_name { get; set; }
        [DataMember] public DateTime? aaus_editdat { get; set; }
        /// <summary>Das Bild der Ausführung zur Anzeige; keine Spalte.</summary>
        [DataMember] public byte[] ArtikelImage { get; set; }
        /// <summary>
        /// A plain bool, so a missing value reads as false rather than unknown.
        /// </summary>
        [DataMember] public bool aaus_nos_aktiv { get; set; }
    }
}
