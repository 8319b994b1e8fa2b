/*
 * Service for Impg records built on ImplementationenBasis, with an ImpgMapper by default and no
 * behaviour of its own.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class ImpgImplementation : ImplementationenBasis<Impg, IImpgMapper>, IImpgService
    {
        public ImpgImplementation() : base(new ImpgMapper())
        {}

        public ImpgImplementation(IImpgMapper mapper) : base(mapper)
        {}

        public ImpgImplementation(IImpgMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {}
    }
}
