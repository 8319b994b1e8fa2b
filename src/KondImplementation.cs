/*
 * Data service for kond rows with no behaviour of its own. One constructor uses the default mapper
 * and session factory; the other takes both as arguments.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Konditionsgruppen (kond).
    /// </summary>
    public class KondImplementation : ImplementationenBasis<Kond, IDatenMapper<Kond>>, IKondService
    {
        public KondImplementation() : base(new DatenMapper<Kond>())
        {
        }

        public KondImplementation(IDatenMapper<Kond> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
