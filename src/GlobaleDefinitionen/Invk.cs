using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle invk: der Kopf einer eingelesenen Rechnung (INVOIC, Datei IV*.ASC).
    /// </summary>
    [DataContract]
    public class Invk : AbbildungBasis
    {
        [DataMember] public byte invk_mandant { get; set; }
        [DataMember] public int invk_key_invk { get; set; }
        [DataMember] public string invk_rechnungsnummer { get; set; }
        [DataMember] public DateTime? invk_rechnungsdatum { get; set; }
        [DataMember] public string invk_gln_lieferant { get; set; }
        /// <summary>Der Lieferant zur GLN; gesetzt von InvDatenAktualisierer.</summary>
        [DataMember] public int? invk_key_lief { get; set; }
        [DataMember] public DateTime? invk_editdat { get; set; }
        /// <summary>0 eingelesen, 1 aktualisiert (InvkImplementation.Status*).</summary>
        [DataMember] public byte invk_status { get; set; }
    }
}
