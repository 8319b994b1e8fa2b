/*
 * Data service for Weit records that adds nothing to ImplementationenBasis. The parameterless
 * constructor passes only a new DatenMapper to the base; the other constructor injects both mapper
 * and session factory.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Weiten (weit).
    /// </summary>
    public class WeitImplementation : ImplementationenBasis<Weit, IDatenMapper<Weit>>, IWeitService
    {
        public WeitImplementation() : base(new DatenMapper<Weit>())
        {
        }

        public WeitImplementation(IDatenMapper<Weit> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
