/*
 * Checks a FEDAS code by asking whether any fedas row holds it in fedas_fedas.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Prüft FEDAS-Warengruppencodes gegen die Tabelle fedas.
    /// </summary>
    public class FedasImplementation : ImplementationenBasis<Fedas, IDatenMapper<Fedas>>, IFedasService
    {
        public FedasImplementation() : base(new DatenMapper<Fedas>())
        {
        }

        public FedasImplementation(IDatenMapper<Fedas> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public bool IstFedasGueltig(ServerParameter serverParameter, string fedas)
        {
            // A null or empty code is rejected at once, without a query.
            if (string.IsNullOrEmpty(fedas))
                return false;

            // Duplicate rows for the same code still give true.
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "fedas_fedas", fedas)).Any();
        }
    }
}
