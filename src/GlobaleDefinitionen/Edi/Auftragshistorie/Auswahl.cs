using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Die Auswahl der Auftragshistorie: welche Aufträge (Filter auf die Spalten von bkop, bpar,
    /// bpag, agru, aaus und lief), welche Stände außer dem aktuellen gezeigt werden und gegen
    /// welchen Stand die Differenzen gerechnet werden.
    /// </summary>
    [DataContract]
    public class Auswahl
    {
        /// <summary>Ohne Filter werden keine Aufträge gelesen.</summary>
        [DataMember] public List<Filterkriterium> Filter { get; set; }
        /// <summary>Die Stände je Änderung (Status 3).</summary>
        [DataMember] public bool AlleAenderungen { get; set; }
        /// <summary>Der ursprüngliche Auftrag (Status 0).</summary>
        [DataMember] public bool Auftrag { get; set; }
        /// <summary>Die Auftragsbestätigung (Status 2).</summary>
        [DataMember] public bool Bestaetigung { get; set; }
        [DataMember] public Auftragsreferenz Auftragsreferenz { get; set; }
    }
}
