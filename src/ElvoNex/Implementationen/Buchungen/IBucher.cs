using ElvoNex.Datenzugriff;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Führt eine Buchung aus; ohne InitialisiereBucher in einer eigenen Transaktion.
    /// </summary>
    public interface IBucher
    {
        IBuchungsergebnis Buchungsergebnis { get; }

        void InitialisiereBucher(IDbZugriff dbZugriff);

        void Buche();
    }
}
