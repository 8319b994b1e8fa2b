/*
 * Declares the frgg mapper with two queries beyond the generic data mapper: size runs matching
 * filters and a size count, and an existence check by name.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    /// <summary>
    /// Der Mapper der Referenzgrößengänge (frgg).
    /// </summary>
    public interface IFrggMapper : IDatenMapper<Frgg>
    {
        IList<Frgg> HolePassendeGroessengaenge(ServerParameter parameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen);

        bool GibtEsDenGroessengang(ServerParameter parameter, string groessengang);
    }
}
