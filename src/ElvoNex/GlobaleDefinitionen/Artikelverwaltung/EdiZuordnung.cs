using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Eine EDI-Zuordnung: der Wert eines Lieferanten (OriginalBezeichnung) für eine
    /// Artikeleigenschaft und der Schlüssel und die Bezeichnung, die er in der Warenwirtschaft hat.
    /// </summary>
    public class EdiZuordnung
    {
        public Artikeleigenschaft Artikeleigenschaft { get; set; }

        public int Lieferant { get; set; }

        public string OriginalBezeichnung { get; set; }

        public object Schluessel { get; set; }

        public string Bezeichnung { get; set; }
    }
}
