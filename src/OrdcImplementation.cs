/*
 * Data service for Ordc records; all behavior comes from the generic base class, and the
 * constructors only choose the mapper and, optionally, the session factory.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class OrdcImplementation : ImplementationenBasis<Ordc, IOrdcMapper>, IOrdcService
    {
        /// <summary>
        /// The default mapper comes from the EDI data access factory.
        /// </summary>
        public OrdcImplementation() : base( DatenMapperFabrikDatenzugriffEdi.Erzeuge<IOrdcMapper>() )
        {
        }

        public OrdcImplementation(IOrdcMapper mapper) : base( mapper )
        {
        }

        public OrdcImplementation(IOrdcMapper mapper, IDbSessionFactory sessionFactory) : base( mapper, sessionFactory )
        {
        }
    }
}
