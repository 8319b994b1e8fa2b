/*
 * Maps one row of desp, one line of a despatch advice, onto a data contract. desp_key_desk links
 * it to its desk head.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle desp: eine Position eines Lieferavis; Schlüssel sind Kopf, Positionsschlüssel und
    /// laufende Nummer je Positionsschlüssel.
    /// </summary>
    [DataContract]
    public class Desp : AbbildungBasis
    {
        [DataMember] public byte desp_mandant { get; set; }
        [DataMember] public int desp_key_desk { get; set; }
        [DataMember] public int desp_key_desp { get; set; }
        [DataMember] public int desp_position { get; set; }
        [DataMember] public string desp_eannr { get; set; }
        /// <summary>
        /// The article, variant and size keys are nullable, so a line whose EAN is not resolved can
        /// be kept with only desp_eannr filled.
        /// </summary>
        [DataMember] public int? desp_key_agru { get; set; }
        [DataMember] public byte? desp_key_aaus { get; set; }
        [DataMember] public byte? desp_pos_ref { get; set; }
        /// <summary>
        /// The shipped quantity is a whole number, while the ordered quantities in bpag are
        /// decimal.
        /// </summary>
        [DataMember] public int desp_menge_versand { get; set; }
        [DataMember] public string desp_paketnummer { get; set; }
        [DataMember] public string desp_auftragsnummer_kunde { get; set; }
        [DataMember] public string desp_auftragsnummer_lieferant { get; set; }
        [DataMember] public string desp_kundenreferenz { get; set; }
        [DataMember] public byte desp_status { get; set; }
    }
}
