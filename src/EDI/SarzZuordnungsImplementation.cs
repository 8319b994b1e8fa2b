/*
 * Serves the Sarz assignment operation by passing the caller's server parameters straight to the
 * assignment mapper and returning the mapper's FehlerObjekt. Construction, the Mapper property and
 * the optional session factory all come from the shared ImplementationenBasis base.
 */
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Edi.Interfaces;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class SarzZuordnungsImplementation : ImplementationenBasis<Sarz, ISarzZuordnungsMapper>, ISarzZuordnungsService
    {
        public SarzZuordnungsImplementation() : base(new SarzZuordnungsMapper()) { }

        public SarzZuordnungsImplementation(ISarzZuordnungsMapper mapper) : base(mapper) { }

        public SarzZuordnungsImplementation(ISarzZuordnungsMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory) { }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt OrdneZu(ServerParameter serverParameter)
        {
            return Mapper.OrdneZu(serverParameter);
        }
    }
}
