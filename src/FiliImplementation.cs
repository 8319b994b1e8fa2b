/*
 * Branch service over fili: it lists all branches ordered by fili_fili and finds branches by
 * fili_ilnummer; the second constructor takes only a mapper.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle fili.
    /// </summary>
    public class FiliImplementation : ImplementationenBasis<Fili, IDatenMapper<Fili>>, IFiliService
    {
        public FiliImplementation() : base(new DatenMapper<Fili>())
        {
        }

        public FiliImplementation(IDatenMapper<Fili> mapper) : base(mapper)
        {
        }

        public IList<Fili> HoleSortierteKurzlisteDerFilialen(ServerParameter parameter)
        {
            // Sorted in memory after HoleAlle, ascending by fili_fili.
            return HoleAlle(parameter).OrderBy(f => f.fili_fili).ToList();
        }

        public IList<Fili> HoleFuerIln(ServerParameter parameter, string iln)
        {
            // Returns every branch with that ILN as a list, which is empty when none matches.
            return HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "fili_ilnummer", iln)).ToList();
        }
    }
}
