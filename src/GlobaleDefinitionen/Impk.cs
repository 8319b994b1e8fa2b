/*
 * Maps one row of table impk for serialization: the head created for one import file. Its articles
 * (Impa) and their sizes (Impg) reference it through impk_key_impk.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle impk: der Kopf einer Importdatei (Format, Datei, Absender, Nachricht, Status 0 = noch nicht verarbeitet).
    /// </summary>
    [DataContract]
    public class Impk : AbbildungBasis
    {
        [DataMember] public byte impk_mandant { get; set; }
        [DataMember] public int impk_key_impk { get; set; }
        [DataMember] public string impk_format { get; set; }
        [DataMember] public string impk_dateiname { get; set; }
        [DataMember] public string impk_ersteller { get; set; }
        [DataMember] public string impk_empfaenger { get; set; }
        [DataMember] public DateTime impk_erstelldatum { get; set; }
        /// <summary>
        /// The message id is numeric, while impk_nachrichtennr is kept as text, so the two are held
        /// in separate fields.
        /// </summary>
        [DataMember] public int impk_nachrichtenid { get; set; }
        [DataMember] public string impk_nachrichtennr { get; set; }
        [DataMember] public byte impk_status { get; set; }
        [DataMember] public byte impk_editor { get; set; }
        [DataMember] public DateTime impk_editdat { get; set; }
    }
}
