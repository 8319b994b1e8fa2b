using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle nosl: ein NOS-Artikel eines Lieferanten.
    /// </summary>
    [DataContract]
    public class Nosl : AbbildungBasis
    {
        [DataMember] public byte nosl_mandant { get; set; }
        [DataMember] public int nosl_key_agru { get; set; }
        [DataMember] public byte nosl_key_aaus { get; set; }
        [DataMember] public int nosl_key_lief { get; set; }
        /// <summary>Der Artikel wird ohne Startvorgang nachbestellt.</summary>
        [DataMember] public bool nosl_ohne_startvorgang { get; set; }
        [DataMember] public DateTime? nosl_editdat { get; set; }
        [DataMember] public byte nosl_editor { get; set; }
    }
}
