/*
 * Declares an updater of delivery dates for an order's bookings from an order-response header;
 * database access is set through a separate initialiser.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    public interface ILieferterminAktualisierer
    {
        void InitialisiereLieferterminAktualisierer(IDbZugriff dbZugriff);
        FehlerObjekt AktualisiereLiefertermin(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk ordRspKopf);
    }
}
