/*
 * Declares supplier loading by search parameters, either as selection entries or as full supplier
 * records.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI.WebKatalog
{
    public interface IWsLieferantenLader
    {
        List<WsLieferantenAuswahl> SucheLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter);

        List<WsLieferant> HoleLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter);
    }
}
