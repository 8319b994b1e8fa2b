/*
 * Service for absa rows whose reading and saving come entirely from ImplementationenBasis with a
 * generic DatenMapper.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Absatzformen (absa).
    /// </summary>
    public class AbsaImplementation : ImplementationenBasis<Absa, IDatenMapper<Absa>>, IAbsaService
    {
        public AbsaImplementation() : base(new DatenMapper<Absa>())
        {
        }

        /// <summary>
        /// Lets a caller supply the mapper and session factory.
        /// </summary>
        public AbsaImplementation(IDatenMapper<Absa> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
