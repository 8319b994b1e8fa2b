/*
 * Declares the ordk mapper with a count of messages per ordk_status, keyed by status byte.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    public interface IOrdkMapper : IDatenMapper<Ordk>
    {
        Dictionary<byte, int> ErmittleOrdRspStatus(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string sortierung);
    }
}
