/*
 * Provides the service for Fzgg records and adds nothing to ImplementationenBasis. By default it
 * takes its mapper from the EDI data-access factory; otherwise it uses an injected mapper and
 * optional session factory.
 */
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
	public class FzggImplementation : ImplementationenBasis<Fzgg, IFzggMapper>, IFzggService
	{
		public FzggImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IFzggMapper>())
		{
		}

		public FzggImplementation(IFzggMapper mapper) : base(mapper)
		{
		}

		public FzggImplementation(IFzggMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
		{
		}
	}
}
