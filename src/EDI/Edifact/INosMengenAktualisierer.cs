/*
 * Declares an updater of NOS quantities for an order's bookings, using the order-response header;
 * database access is set separately.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public interface INosMengenAktualisierer
    {
        void InitialisiereNosMengenAktualisierer(IDbZugriff dbZugriff);
        FehlerObjekt Aktualisiere(ServerParameter parameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk kopf);
    }


}
