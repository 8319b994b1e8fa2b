using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Schnittstelle, die eine Klasse beschreibt, die Einzelpreise verteilt, die einen Gesamtpreis fuer eine Menge ergeben.
    /// </summary>
    public interface IPreisVerteilerFuerSortiment<T1>
    {
        /// <summary>
        /// Berechnet auf Basis einer Liste von T1, die mengenmaessig definiert sind, Preise fuer die einzelnen Sortimentselemente,
        /// die in der Summe den Gesamtpreis ergeben.
        /// </summary>
        /// <param name="gesamtPreis">der Gesamtpreis</param>
        /// <param name="gesamtmenge">die Gesamtmenge</param>
        /// <param name="groessen">eine Liste von T1, die ueber Mengen definiert sind</param>
        Dictionary<int, decimal> BerechneEinzelPreise(decimal gesamtPreis, int gesamtmenge, IList<T1> groessen);
    }
}
