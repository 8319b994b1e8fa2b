/*
 * Maps one row of desk, the head of a despatch advice from the GS1 CSV import, onto a data
 * contract. Each desp row refers back to its head through desp_key_desk.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle desk: der Kopf eines Lieferavis (DesAdv) aus dem GS1-CSV-Import.
    /// </summary>
    [DataContract]
    public class Desk : AbbildungBasis
    {
        [DataMember] public byte desk_mandant { get; set; }
        [DataMember] public int desk_key_desk { get; set; }
        [DataMember] public string desk_dateiname { get; set; }
        [DataMember] public string desk_dokument_id { get; set; }
        /// <summary>
        /// Neither date is nullable, so a new head holds DateTime.MinValue until one is set.
        /// </summary>
        [DataMember] public DateTime desk_dokument_datum { get; set; }
        [DataMember] public DateTime desk_datum_versand { get; set; }
        /// <summary>
        /// The key fields below are nullable, unlike these GLN strings, so a head can be stored
        /// with a GLN for which no key is resolved.
        /// </summary>
        [DataMember] public string desk_iln_lieferant { get; set; }
        [DataMember] public string desk_iln_hersteller { get; set; }
        [DataMember] public string desk_iln_kunde { get; set; }
        [DataMember] public string desk_iln_empfaenger { get; set; }
        [DataMember] public string desk_iln_lieferort { get; set; }
        [DataMember] public int? desk_key_lief { get; set; }
        [DataMember] public int? desk_key_herst { get; set; }
        [DataMember] public int? desk_key_fili { get; set; }
        [DataMember] public int desk_pakete { get; set; }
        [DataMember] public string desk_sendungsnummer { get; set; }
        [DataMember] public string desk_auftragsnummer_kunde { get; set; }
        [DataMember] public string desk_auftragsnummer_lieferant { get; set; }
        [DataMember] public string desk_kundenreferenz { get; set; }
        [DataMember] public byte desk_status { get; set; }
    }
}
