/*
 * Data service for futt rows; all behaviour is inherited from ImplementationenBasis, and the
 * constructors only choose the mapper and session factory.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Futterarten (futt).
    /// </summary>
    public class FuttImplementation : ImplementationenBasis<Futt, IDatenMapper<Futt>>, IFuttService
    {
        public FuttImplementation() : base(new DatenMapper<Futt>())
        {
        }

        public FuttImplementation(IDatenMapper<Futt> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
