/*
 * Declares a distributor of dispo bookings for an order using supplier settings, with a Buchungen
 * list property; database access has its own initialiser.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    public interface IPositionsbuchungenVerteiler
    {
        IList<IBuchungDispoPlus> Buchungen { get; set; }
        FehlerObjekt VerteileBuchungen(ServerParameter serverParameter, IList<IBuchungDispoPlus> buchungen, Auftragsdaten auftragsdaten, Lein lieferanteneinstellungen);
        void InitialisiereDbZugriff(IDbZugriff dbZugriff);
    }
}
