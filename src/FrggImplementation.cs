/*
 * Provides the service for Frgg records on top of ImplementationenBasis. It adds two size-run
 * queries that check their input before handing it to the mapper.
 */
using System;
using System.Collections.Generic;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
	public class FrggImplementation : ImplementationenBasis<Frgg, IFrggMapper>, IFrggService
	{
		public FrggImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IFrggMapper>())
		{
		}

		public FrggImplementation(IFrggMapper mapper) : base(mapper)
		{
		}

		public FrggImplementation(IFrggMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
		{
		}

		/// <summary>
		/// A null filter list throws. A size count of zero returns an empty list without calling
		/// the mapper, while any other count, including a negative one, is passed on.
		/// </summary>
		public IList<Frgg> HoleDiePassendenGroessengaengeFuer(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen)
		{
			if (filterkriterien == null)
			{
				throw new ArgumentNullException("filterkriterien");
			}
			if (anzahlGroessen == 0)
			{
				return new List<Frgg>();
			}
			return Mapper.HolePassendeGroessengaenge(serverParameter, filterkriterien, anzahlGroessen);
		}

		/// <summary>
		/// A null, empty or whitespace-only run code returns false without a mapper call.
		/// </summary>
		public bool GibtEsDenGroessengang(ServerParameter serverParameter, string groessengang)
		{
			if (string.IsNullOrWhiteSpace(groessengang))
			{
				return false;
			}
			return Mapper.GibtEsDenGroessengang(serverParameter, groessengang);
		}
	}
}
