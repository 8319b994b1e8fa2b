/*
 * Data service for soles (sohl) that gets all behaviour from the base class. It has a default
 * constructor and one that takes mapper and session factory from outside.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Sohlen (sohl).
    /// </summary>
    public class SohlImplementation : ImplementationenBasis<Sohl, IDatenMapper<Sohl>>, ISohlService
    {
        public SohlImplementation() : base(new DatenMapper<Sohl>())
        {
        }

        public SohlImplementation(IDatenMapper<Sohl> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
