using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Ein Stand eines Auftrags in der Auftragshistorie: der aktuelle Auftrag (bkop), ein Stand
    /// vor einer Änderung (Status 3), die Bestätigung (Status 2) oder der ursprüngliche Auftrag
    /// (Status 0), mit Summen und Differenzen zur Referenz.
    /// </summary>
    [DataContract]
    public class Auftrag
    {
        public Auftrag()
        {
            Auftragspositionen = new List<Auftragsposition>();
        }

        /// <summary>Die laufende Nummer in der angezeigten Historie, ab 1.</summary>
        [DataMember] public int Nummer { get; set; }
        [DataMember] public int BestellNr { get; set; }
        [DataMember] public string Auftragsnummer { get; set; }
        [DataMember] public string Lieferant { get; set; }
        [DataMember] public string Bemerkung { get; set; }
        /// <summary>Das Datum des Auftrags (bkop_datum).</summary>
        [DataMember] public DateTime? Veroeffentlicht { get; set; }
        /// <summary>Der Zeitpunkt des Standes (Anlage der Änderung oder der Bestätigung).</summary>
        [DataMember] public DateTime? StandVom { get; set; }
        [DataMember] public DateTime Liefertermin { get; set; }
        /// <summary>Die Auftragsbestätigung (ordk), deren Änderungen dieser Stand zurücknimmt.</summary>
        [DataMember] public int KeyOrdk { get; set; }
        [DataMember] public bool IstAuftrag { get; set; }
        [DataMember] public bool IstBestaetigung { get; set; }
        /// <summary>0 Auftrag, 2 Bestätigung, 3 Änderung.</summary>
        [DataMember] public byte AuftragsStatus { get; set; }
        [DataMember] public List<Auftragsposition> Auftragspositionen { get; set; }

        [DataMember] public decimal Menge { get; set; }
        [DataMember] public decimal Offen { get; set; }
        [DataMember] public decimal EkBrutto { get; set; }
        [DataMember] public decimal EkNetto { get; set; }
        [DataMember] public decimal VkWert { get; set; }
        [DataMember] public decimal Rabatt { get; set; }

        [DataMember] public decimal MengeDifferenz { get; set; }
        [DataMember] public int LieferterminDifferenz { get; set; }
        [DataMember] public decimal EkBruttoDifferenz { get; set; }
        [DataMember] public decimal EkNettoDifferenz { get; set; }
        [DataMember] public decimal VkWertDifferenz { get; set; }
        [DataMember] public decimal RabattDifferenz { get; set; }
    }
}
