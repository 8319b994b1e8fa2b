using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle ordk: der Kopf einer eingelesenen Auftragsbestätigung (EDIFACT ORDRSP).
    /// </summary>
    [DataContract]
    public class Ordk : AbbildungBasis
    {
        [DataMember] public byte ordk_mandant { get; set; }
        [DataMember] public int ordk_key_ordk { get; set; }
        /// <summary>Die Bestellnummer des Händlers (RFF+ON).</summary>
        [DataMember] public string ordk_auftragsnummer_haendler { get; set; }
        /// <summary>Die Nummer der Bestätigung beim Lieferanten (BGM).</summary>
        [DataMember] public string ordk_auftragsnummer_lieferant { get; set; }
        /// <summary>Die Nachrichtenfunktion aus BGM (9 Original, 4 Änderung, 5 Ersatz ...).</summary>
        [DataMember] public string ordk_funktion { get; set; }
        [DataMember] public int? ordk_bestnr { get; set; }
        [DataMember] public DateTime? ordk_editdat { get; set; }
        [DataMember] public DateTime? ordk_liefertermin { get; set; }
        [DataMember] public string ordk_gln_lieferant { get; set; }
        [DataMember] public string ordk_gln_lieferort { get; set; }
        [DataMember] public string ordk_gln_warenempfaenger { get; set; }
        [DataMember] public bool ordk_nos_aktiv { get; set; }
        [DataMember] public byte ordk_status { get; set; }
        [DataMember] public bool ordk_vorl_auftrag { get; set; }

        /// <summary>
        /// Der Liefertermin des Kopfes, ohne einen DateTime.MinValue.
        /// </summary>
        public DateTime ErmittleJuengsteLiefertermin()
        {
            return ordk_liefertermin ?? DateTime.MinValue;
        }
    }
}
