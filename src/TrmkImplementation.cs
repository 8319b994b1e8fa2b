/*
 * Finds a trade mark (trmk) first by its code and then by its name, each through one filtered
 * query. It returns the first match or null.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Handelsmarken (trmk).
    /// </summary>
    public class TrmkImplementation : ImplementationenBasis<Trmk, IDatenMapper<Trmk>>, ITrmkService
    {
        public TrmkImplementation() : base(new DatenMapper<Trmk>())
        {
        }

        public Trmk HoleHandelsmarke(ServerParameter serverParameter, string bezeichnung, string code)
        {
            // A code that matches nothing falls through to the name search instead of giving up.
            if (!string.IsNullOrEmpty(code))
            {
                var trmk = HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "trmk_trademark", code)).FirstOrDefault();
                if (trmk != null)
                    return trmk;
            }

            // Without a name, a missing code match gives null and no second query runs.
            if (string.IsNullOrEmpty(bezeichnung))
                return null;
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "trmk_bez", bezeichnung)).FirstOrDefault();
        }
    }
}
