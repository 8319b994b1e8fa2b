/*
 * Looks up the standard colour as the first farb row whose farb_standard equals true; it returns
 * null when none is marked, and with several the first one returned wins.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Farben (farb).
    /// </summary>
    public class FarbImplementation : ImplementationenBasis<Farb, IDatenMapper<Farb>>, IFarbService
    {
        public FarbImplementation() : base(new DatenMapper<Farb>())
        {
        }

        public Farb HoleStandardFarbe(ServerParameter serverParameter)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "farb_standard", true)).FirstOrDefault();
        }
    }
}
