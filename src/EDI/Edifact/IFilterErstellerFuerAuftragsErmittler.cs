/*
 * Declares builders of filter-criteria lists used to find orders, one per table, keyed by order
 * number, branch number or an order header.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    public interface IFilterErstellerFuerAuftragsErmittler
    {
        IList<Filterkriterium> FilterkriterienFuer(Bkop auftrag);
        IList<Filterkriterium> ErstelleFilterFuerBkop(string auftragsnummer);
        /// <summary>
        /// keyFiliUnverteilteDispo defaults to -1 when the caller gives no second branch key; the
        /// Bpar overload below uses the same default.
        /// </summary>
        IList<Filterkriterium> ErstelleFilterFuerBpag(int bestellNr, int keyFili, int keyFiliUnverteilteDispo=-1);
        IList<Filterkriterium> ErstelleFilterFuerBpar(int bestellNr);
        IList<Filterkriterium> ErstelleFilterFuerBpar(int bestellNr, int keyFili, int keyFiliUnverteilteDispo=-1);
        IList<Filterkriterium> ErstelleFilterFuerFili(int filialNr);
        IList<Filterkriterium> ErstelleFilterFuerBafs(int bestellNr);

    }
}
