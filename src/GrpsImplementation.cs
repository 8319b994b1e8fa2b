/*
 * Reads the sizes of size ranges (grps) through the base class's filter query, and finds matching
 * size ranges through the IGrpsMapper query. LadeGroessen returns one range's sizes in position
 * order, while HoleDiePassendenGroessengaengeFuer returns nothing for zero sizes and otherwise
 * leaves the search to the mapper.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Größen der Größengänge (grps).
    /// </summary>
    public class GrpsImplementation : ImplementationenBasis<Grps, IGrpsMapper>, IGrpsService
    {
        public GrpsImplementation() : base(new GrpsMapper())
        {
        }

        public GrpsImplementation(IGrpsMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        /// <summary>
        /// Ohne Größen gibt es keinen passenden Größengang: die Liste ist dann leer.
        /// </summary>
        public IList<Grps> LadeGroessen(ServerParameter serverParameter, string gg)
        {
            // Filters on grps_gg equal to gg, then sorts in memory by grps_pos_ref, so the caller
            // gets the sizes in their position order.
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "grps_gg", gg))
                .OrderBy(g => g.grps_pos_ref).ToList();
        }

        public IList<Grps> HoleDiePassendenGroessengaengeFuer(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen)
        {
            // With zero sizes no database query runs, and an empty list is returned.
            if (anzahlGroessen == 0)
                return new List<Grps>();
            return Mapper.HolePassendeGroessengaenge(serverParameter, filterkriterien, anzahlGroessen);
        }
    }
}
