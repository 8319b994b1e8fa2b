using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Schnittstelle welche die Abgleichung von freiem Sortiment  einer OrdRSP Nachricht mit einer Auftragsbuchung vornimmt.
    /// </summary>
    public interface IFreiesSortimentBuchungAbgleicher
    {
        /// <summary>
        /// Gleicht die Positionsbuchungen mit den Auftragsdaten ab.
        /// </summary>
        /// <returns>liste von Buchungen mit Anzahl-Unterschieden</returns>
        IList<IBuchung> GleicheBuchungenFuerFreieEinteilungAb(IList<IBuchung> positionsBuchungen, Auftragsdaten auftragsdaten, bool storniereKeineDispos);

    }
}
