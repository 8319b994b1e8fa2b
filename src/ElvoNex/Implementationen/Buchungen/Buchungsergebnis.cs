using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Das Ergebnis einer Buchung: ihre Fehler, leer bei Erfolg.
    /// </summary>
    public class Buchungsergebnis : IBuchungsergebnis
    {
        public FehlerObjekt Buchungsfehler { get; set; }
    }
}
