using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Die Filter, mit denen die Aufträge (bkop) eines Lieferanten zu einer Bestätigung gesucht
    /// werden.
    /// </summary>
    public interface IAuftragsFilterErsteller
    {
        /// <summary>
        /// Aufträge des Lieferanten, deren Auftragsnummer beim Lieferanten, EDI- oder interne
        /// Auftragsnummer passt.
        /// </summary>
        IList<Filterkriterium> Ermittle(string auftragsnummerLieferant, string auftragsnummer, int keyLief);

        /// <summary>
        /// Wie Ermittle, mit den Nummern ohne führende Nullen.
        /// </summary>
        IList<Filterkriterium> ErmittleFilterFuerBkopOhneFuehrendeNullen(string auftragsnummerLieferant, string auftragsnummer, int keyLief);
    }
}
