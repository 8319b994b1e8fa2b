/*
 * Declares a reconciliation of a supplier search list that returns a list of the same type.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.WebKatalog
{
    public interface ILieferantenSucheListenAbgleicher
    {
        List<WsLieferantenAuswahl> GleicheLieferantenListeAb(ServerParameter serverParameter, List<WsLieferantenAuswahl> lieferantenSucheListe);
    }
}
