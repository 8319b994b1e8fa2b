/*
 * Data service for lage rows with no behaviour of its own. One constructor uses the default mapper
 * and session factory; the other takes both as arguments.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Lagerplätze (lage).
    /// </summary>
    public class LageImplementation : ImplementationenBasis<Lage, IDatenMapper<Lage>>, ILageService
    {
        public LageImplementation() : base(new DatenMapper<Lage>())
        {
        }

        public LageImplementation(IDatenMapper<Lage> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
