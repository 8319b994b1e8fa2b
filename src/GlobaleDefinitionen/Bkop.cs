/*
 * Maps one row of the bkop table, the head of an order, onto a data contract. The position tables
 * bpar, bpag and bafs carry the same mandant and bestnr fields.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bkop: der Kopf eines Auftrags (einer Bestellung beim Lieferanten).
    /// </summary>
    [DataContract]
    public class Bkop : AbbildungBasis
    {
        [DataMember] public byte bkop_mandant { get; set; }
        [DataMember] public int bkop_bestnr { get; set; }
        [DataMember] public int bkop_key_lief { get; set; }
        [DataMember] public string bkop_auftragsnr { get; set; }
        [DataMember] public string bkop_auftrag_edi { get; set; }
        [DataMember] public string bkop_auftrag_lief { get; set; }
        [DataMember] public string bkop_beig { get; set; }
        /// <summary>
        /// Both keys are nullable, so an order without a delivery branch or distributor stores null
        /// rather than zero.
        /// </summary>
        [DataMember] public int? bkop_key_fili_lieferort { get; set; }
        [DataMember] public int? bkop_key_vert { get; set; }
        [DataMember] public byte bkop_statuswe { get; set; }
        [DataMember] public bool bkop_vorl_auftrag { get; set; }
        [DataMember] public string bkop_hinweis { get; set; }
        /// <summary>Die Bemerkung des Benutzers zum Auftrag (Auftragshistorie).</summary>
        [DataMember] public string bkop_bemerkung { get; set; }
        /// <summary>Der Auftrag wurde beim Lieferanten bestellt (die Bestellung geschrieben).</summary>
        [DataMember] public bool bkop_bestellt { get; set; }
        /// <summary>
        /// These dates are nullable, unlike the delivery dates in bpar and bpag, so an unset date
        /// is null here.
        /// </summary>
        [DataMember] public DateTime? bkop_bestelldatum { get; set; }
        [DataMember] public DateTime? bkop_datum { get; set; }
        [DataMember] public DateTime? bkop_editdat { get; set; }
        /// <summary>
        /// bkop_editor is a byte, so it can only hold values from 0 to 255.
        /// </summary>
        [DataMember] public byte bkop_editor { get; set; }
    }
}
