/*
 * Declares two ways to adjust purchase prices: for one dispo position against a Bpag row, or for a
 * whole dispo booking using the order data.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    /// <summary>
    /// Schnittstelle für die Anpassung der EK-Preise einer Buchung
    /// </summary>
    public interface IOrdRspEkPreiseKorrektur
    {
        void PasseEkPreiseAnFuer(IBuchungDispoPlusPosition pos, Bpag bestellGroesse, Lein lieferanteneinstellungen);
        void PasseEkPreiseAnFuer(ServerParameter serverParameter, IBuchungDispoPlus buchung, Auftragsdaten auftragsdaten, Lein lieferanteneinstellungen);
    }
}
