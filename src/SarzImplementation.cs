/*
 * Returns the assigned Sarz articles by handing the server parameters straight to the Sarz mapper.
 * Construction with a mapper and optional session factory, and the Mapper property, come from the
 * ImplementationenBasis base.
 */
using System.Collections.Generic;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using ElvoNex;

namespace Implementationen
{
    public class SarzImplementation : ImplementationenBasis<Sarz, ISarzMapper>, ISarzService
    {
        public SarzImplementation() : base(new SarzMapper()) { }

        public SarzImplementation(ISarzMapper mapper) : base(mapper) { }

        public SarzImplementation(ISarzMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory) { }

        public IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter)
        {
            return Mapper.HoleZugeordneteArtikel(serverParameter);
        }
    }
}
