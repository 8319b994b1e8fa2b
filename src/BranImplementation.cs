/*
 * Serves the bran table through the shared base class and adds no behaviour.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Branchen (bran).
    /// </summary>
    public class BranImplementation : ImplementationenBasis<Bran, IDatenMapper<Bran>>, IBranService
    {
        public BranImplementation() : base(new DatenMapper<Bran>())
        {
        }

        /// <summary>
        /// Takes a given mapper and session factory, so the service can run against another data
        /// source.
        /// </summary>
        public BranImplementation(IDatenMapper<Bran> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
