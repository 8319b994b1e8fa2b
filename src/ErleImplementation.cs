/*
 * Data service for erle rows with no members of its own: all behaviour comes from
 * ImplementationenBasis, and the constructors only pick a default DatenMapper or take a mapper and
 * a session factory.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Erlebniskollektionen (erle).
    /// </summary>
    public class ErleImplementation : ImplementationenBasis<Erle, IDatenMapper<Erle>>, IErleService
    {
        public ErleImplementation() : base(new DatenMapper<Erle>())
        {
        }

        public ErleImplementation(IDatenMapper<Erle> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
