/*
 * Declares data access for open order-response headers and their positions, covering lookup,
 * status updates, a check for change messages and a shared position list in OrdpListe.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact.OrdRspImport;

namespace Implementationen.EDI.Edifact
{
    public interface IOrdRspDatenVerwalter
    {
        IList<Ordk> ErstelleListeOffenerOrdRsp(ServerParameter serverParameter);
        /// <summary>
        /// The header status is passed as a raw byte, while position status uses the OrdRspStatus
        /// enum.
        /// </summary>
        FehlerObjekt AkutalisiereOrdkStatus(ServerParameter serverParameter, Ordk ordk, byte status);
        IList<Ordp> OrdpListe { get; set; }
        FehlerObjekt AktualisiereOrdpStatus(ServerParameter serverParameter, IList<Ordp> positionen, OrdRspStatus status);
        FehlerObjekt HolePositionsListe(ServerParameter serverParameter, Ordk ordk);
        bool OrdkIstAenderung(ServerParameter serverParameter, Ordk ordk);
        void ErmittleVerfallsdatum(ServerParameter serverParameter);
    }
}
