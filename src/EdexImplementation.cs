/*
 * Exposes Edex data access as a service on top of the shared mapper-based implementation base,
 * taking a default mapper from the EDI data-access factory. ErmittleNaechsteWiederholungen passes
 * its three arguments straight to the mapper and returns the mapper's result unchanged.
 */
namespace Implementationen
{
    using ElvoNex.Datenzugriff;
    using ElvoNex.Datenzugriff.Edi;

    using GlobaleDefinitionen;

    public class EdexImplementation : ImplementationenBasis<Edex, IEdexMapper>, IEdexService
    {
        #region Constructors and Destructors

        public EdexImplementation()
            : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IEdexMapper>())
        {
        }

        public EdexImplementation(IEdexMapper mapper)
            : base(mapper)
        {
        }

        public EdexImplementation(IEdexMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        {
        }

        #endregion

        public Edex ErmittleNaechsteWiederholungen(ServerParameter parameter, int bestNr, int keyLief)
        {
            return Mapper.ErmittleNaechsteWiederholungen(parameter, bestNr, keyLief);
        }
    }
}
