using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Assigns running numbers to bookings within an order.
    /// </summary>
    public interface ILaufendeNummerErmittlerAuftrag
    {
        /// <summary>
        /// Determines the running number for aktuelleBuchung, taking the other bookings of the same
        /// order into account.
        /// </summary>
        short ErmittleLaufendeNummer(IList<IBuchung> buchungen, IBuchung aktuelleBuchung, Auftragsdaten auftrag);

        /// <summary>
        /// Ermittelt die passende laufende Nummer einer Buchung im Auftrag
        /// </summary>
        short ErmittlePassendeLaufendeNummer(IList<IBuchung> buchungen, IBuchung dp, Auftragsdaten auftrag);
    }
}
