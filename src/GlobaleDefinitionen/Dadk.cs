using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle dadk: der Kopf einer eingelesenen Lieferavis (EDIFACT DESADV).
    /// </summary>
    [DataContract]
    public class Dadk : AbbildungBasis
    {
        [DataMember] public byte dadk_mandant { get; set; }
        [DataMember] public int dadk_key_dadk { get; set; }
        /// <summary>Die Nummer der Lieferavis (BGM).</summary>
        [DataMember] public string dadk_lieferscheinnummer { get; set; }
        /// <summary>Die Nachrichtenfunktion aus BGM (9 Original, 4 Änderung, 5 Ersatz ...).</summary>
        [DataMember] public string dadk_funktion { get; set; }
        /// <summary>Die Bestellnummer des Händlers (RFF+ON).</summary>
        [DataMember] public string dadk_auftragsnummer_kunde { get; set; }
        /// <summary>Die Auftragsnummer beim Lieferanten (RFF+VN).</summary>
        [DataMember] public string dadk_auftragsnummer_lieferant { get; set; }
        [DataMember] public string dadk_gln_lieferant { get; set; }
        [DataMember] public DateTime? dadk_lieferdatum { get; set; }
        [DataMember] public DateTime? dadk_editdat { get; set; }
        [DataMember] public byte dadk_status { get; set; }
    }
}
