using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Größen der Größengänge (grps).
    /// </summary>
    public interface IGrpsMapper : IDatenMapper<Grps>
    {
        IList<Grps> HolePassendeGroessengaenge(ServerParameter parameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen);
    }
}
