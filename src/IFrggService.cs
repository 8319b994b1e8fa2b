using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Referenzgrößengänge (frgg).
    /// </summary>
    public interface IFrggService : IImplementation<Frgg>
    {
        /// <summary>
        /// Die Größengänge, in denen mindestens anzahlGroessen Größen die Filter erfüllen.
        /// </summary>
        IList<Frgg> HoleDiePassendenGroessengaengeFuer(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen);

        bool GibtEsDenGroessengang(ServerParameter serverParameter, string groessengang);
    }
}
