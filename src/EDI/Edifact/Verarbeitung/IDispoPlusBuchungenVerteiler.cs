using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.Verarbeitung
{
    /// <summary>
    /// Verteilt die Dispo-Plus Buchungen
    /// </summary>
    public interface IDispoPlusBuchungenVerteiler
    {
        /// <summary>
        /// Verteilt die übergebenen Buchungen und liefert die verteilten Buchungen zurück.
        /// </summary>
        IList<IBuchungDispoPlus> Verteile(IList<IBuchungDispoPlus> buchungen);
    }
}
