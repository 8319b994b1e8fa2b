/*
 * Provides the service for Kums records and adds nothing to ImplementationenBasis. By default it
 * takes its mapper from the EDI data-access factory; otherwise it uses an injected mapper and
 * optional session factory.
 */
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
	public class KumsImplementation : ImplementationenBasis<Kums, IKumsMapper>, IKumsService
	{
		public KumsImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IKumsMapper>())
		{
		}

		public KumsImplementation(IKumsMapper mapper) : base(mapper)
		{
		}

		public KumsImplementation(IKumsMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
		{
		}
	}
}
