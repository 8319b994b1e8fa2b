using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Größen der Größengänge (grps).
    /// </summary>
    public interface IGrpsService : IImplementation<Grps>
    {
        /// <summary>
        /// Je passendem Größengang ein Eintrag (grps_gg): mindestens anzahlGroessen seiner Größen
        /// erfüllen die Filter.
        /// </summary>
        /// <summary>
        /// Die Größen eines Größengangs, nach grps_pos_ref.
        /// </summary>
        IList<Grps> LadeGroessen(ServerParameter serverParameter, string gg);

        IList<Grps> HoleDiePassendenGroessengaengeFuer(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen);
    }
}
