using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Das Ergebnis einer Buchung: ihre Fehler.
    /// </summary>
    public interface IBuchungsergebnis
    {
        FehlerObjekt Buchungsfehler { get; set; }
    }
}
