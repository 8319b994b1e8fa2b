/*
 * Declares an updater for the purchase conditions of an order's dispo bookings, given the order
 * header, the bookings and the known conditions; database access comes through its own
 * initialiser.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Aktualisiert die EK-Konditionen der Dispo-Buchungen eines Auftrags.
    /// </summary>
    public interface IDisposEkKonditionenAktualisierer
    {
        void InitialisiereDbZugriff(IDbZugriff dbZugriff);
        void Aktualisiere(ServerParameter parameter, Bkop auftragKopf, IList<BuchungDispoPlus> buchungen, IList<Bestellkonditionen> konditionen);
    }


}
