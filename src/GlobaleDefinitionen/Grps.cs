/*
 * Maps one size of a size run from table grps, with its position reference and internal position.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle grps: eine Größe eines Größengangs mit Positionsreferenz und interner Position.
    /// </summary>
    [DataContract]
    public class Grps : AbbildungBasis
    {
        [DataMember] public byte grps_mandant { get; set; }
        [DataMember] public string grps_gg { get; set; }
        /// <summary>
        /// Both positions are bytes, so each stays within 0 to 255.
        /// </summary>
        [DataMember] public byte grps_pos_ref { get; set; }
        [DataMember] public byte grps_int_pos { get; set; }
        [DataMember] public string grps_groesse { get; set; }
        [DataMember] public string grps_druck { get; set; }
        [DataMember] public string grps_originalgroesse { get; set; }
        [DataMember] public byte grps_editor { get; set; }
        /// <summary>
        /// Nullable, so a row may have no edit date.
        /// </summary>
        [DataMember] public DateTime? grps_editdat { get; set; }
    }
}
