/*
 * Reads the akep rows of one currency by filtering on akep_waer and returns them ordered.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Eckpreislagen einer Währung, aufsteigend nach akep_von.
    /// </summary>
    public class AkepImplementation : ImplementationenBasis<Akep, IDatenMapper<Akep>>, IAkepService
    {
        public AkepImplementation() : base(new DatenMapper<Akep>())
        {
        }

        public IList<Akep> HoleEckpreislagen(ServerParameter serverParameter, string waehrung)
        {
            // The sorting happens in memory after the query, ascending by akep_von; a currency
            // with no rows gives an empty list.
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "akep_waer", waehrung))
                .OrderBy(a => a.akep_von).ToList();
        }
    }
}
