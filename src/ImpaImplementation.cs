/*
 * Service for Impa records built on ImplementationenBasis, with an ImpaMapper by default and no
 * behaviour of its own.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class ImpaImplementation : ImplementationenBasis<Impa, IImpaMapper>, IImpaService
    {
        public ImpaImplementation() : base(new ImpaMapper())
        {}

        public ImpaImplementation(IImpaMapper mapper) : base(mapper)
        {}

        public ImpaImplementation(IImpaMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {}
    }
}
