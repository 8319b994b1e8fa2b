/*
 * Service for arau rows; all reading comes from ImplementationenBasis with a generic DatenMapper.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest den Aufbau der Artikelnummer (arau).
    /// </summary>
    public class ArauImplementation : ImplementationenBasis<Arau, IDatenMapper<Arau>>, IArauService
    {
        public ArauImplementation() : base(new DatenMapper<Arau>())
        {
        }

        /// <summary>
        /// Lets a caller supply the mapper and session factory.
        /// </summary>
        public ArauImplementation(IDatenMapper<Arau> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
