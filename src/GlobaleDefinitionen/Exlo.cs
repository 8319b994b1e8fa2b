/*
 * Maps one row of the export log table exlo as a serializable data object.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle exlo: ein Eintrag im Exportprotokoll.
    /// </summary>
    [DataContract]
    public class Exlo : AbbildungBasis
    {
        [DataMember] public byte exlo_mandant { get; set; }
        [DataMember] public string exlo_empfaenger { get; set; }
        [DataMember] public string exlo_lieferant { get; set; }
        [DataMember] public string exlo_exportgruppe { get; set; }
        [DataMember] public string exlo_exporttyp { get; set; }
        [DataMember] public int exlo_dateinr { get; set; }
        [DataMember] public int exlo_bkor_nummer_bis { get; set; }
        [DataMember] public int exlo_nachrichtennr { get; set; }
        /// <summary>
        /// The three dates are nullable, so an entry may have no send date or an open period. Code
        /// that reads them has to handle null.
        /// </summary>
        [DataMember] public DateTime? exlo_sendedatum { get; set; }
        [DataMember] public DateTime? exlo_zeitraum_von { get; set; }
        [DataMember] public DateTime? exlo_zeitraum_bis { get; set; }
    }
}
