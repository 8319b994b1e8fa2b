using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Auftrag mit Kopf (bkop), Positionen (bpar), Größen je Filiale (bpag) und
    /// Sortimentsmengen (bafs).
    /// </summary>
    public class Auftragsdaten
    {
        public Auftragsdaten()
        {
            Positionen = new List<Bpar>();
            Groessen = new List<Bpag>();
            Sortimente = new List<Bafs>();
        }

        public Bkop Kopf { get; set; }
        public IList<Bpar> Positionen { get; set; }
        public IList<Bpag> Groessen { get; set; }
        public IList<Bafs> Sortimente { get; set; }
        /// <summary>Die Auftragsnummer des Lieferanten, unter der der Auftrag gelesen wurde.</summary>
        public string LieferantenAuftragsNr { get; set; }
        /// <summary>Die Filiale der noch nicht verteilten Dispositionen (Option 620).</summary>
        public int KeyFiliUnverteilteDispo { get; set; }
        public bool IstAuftragsSplitting { get; set; }
    }
}
