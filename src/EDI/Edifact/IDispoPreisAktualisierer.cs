/*
 * Declares how dispo prices of an order's bookings are updated from an order-response header, with
 * database access handed in separately.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public interface IDispoPreisAktualisierer
    {
        void InitialisiereDispoPreisAktualisierer(IDbZugriff dbZugriff);
        FehlerObjekt AktualisiereDispoPreiseFuer(ServerParameter serverParameter, System.Collections.Generic.IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk ordRspKopf);
    }
}
