using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Erzeugt den Bucher zu einer Buchung.
    /// </summary>
    public interface IBucherFabrik
    {
        IBucher ErzeugeFuer(IBuchung buchung);
    }
}
