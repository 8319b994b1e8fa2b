/*
 * Contract that records a list of IBuchung bookings against an Ordk and Auftragsdaten, returning a
 * FehlerObjekt. InitialisiereOrderChangeProtokollierer supplies the IDbZugriff database access it
 * takes.
 */
using ElvoNex.Datenzugriff;
using System.Collections.Generic;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IOrderChangeProtokollierer
    {
        
        FehlerObjekt ProtokolliereBuchung(
            ServerParameter serverParameter,
            IList<IBuchung> buchungen,
            Ordk ordk,
            Auftragsdaten auftrag);

        void InitialisiereOrderChangeProtokollierer(IDbZugriff dbZugriff);
    }
}
