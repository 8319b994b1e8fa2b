using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Führt die Stored Procedure aus, die die Sortimentskennzeichen aus einer temporären Tabelle
    /// an die Artikel schreibt.
    /// </summary>
    public interface ISpAusfuehrerSortimentskennzeichenAktualisierer
    {
        /// <summary>
        /// Bindet den Ausführer an den Datenbankzugriff (und damit die Transaktion) des Aufrufers.
        /// </summary>
        void InitialisiereAusfuehrer(IDbZugriff dbZugriff);

        /// <summary>
        /// Führt die Prozedur für die temporäre Tabelle des Namens aus; ihre Fehler stehen in
        /// Buchungsfehler.
        /// </summary>
        StkzErgebnis Execute(ServerParameter serverParameter, string tempTabelleName);
    }
}
