/*
 * Declares the dadk mapper with a count of messages per dadk_status, keyed by status byte.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    public interface IDadkMapper : IDatenMapper<Dadk>
    {
        Dictionary<byte, int> ErmittleDesAdvStatus(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string sortierung);
    }
}
