/*
 * Fetches the StkzEan entries changed since a given time from a web service proxy and wraps them
 * in an Ergebnis. HoleSortimentskennzeichenListe delegates to a private helper that gets an
 * IWebSortimentkennzeichenProxy from the factory and calls it. A null proxy is thrown as an
 * exception, a null list becomes a failure, and any exception becomes an unexpected-error result
 * instead of propagating.
 */
using System.Collections.Generic;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI.SortimentkennzeichenAktualisieren
{
	public class SortimentskennzeichenListeErmittler : ISortimentskennzeichenListeErmittler
	{
		private readonly IWebServiceFactory _WebServiceFactory;

		/// <summary>
		/// The parameterless constructor uses a new WebServiceFactory; the other lets a factory be
		/// injected.
		/// </summary>
		public SortimentskennzeichenListeErmittler()
			: this(new WebServiceFactory())
		{
		}

		public SortimentskennzeichenListeErmittler(IWebServiceFactory webServiceFactory)
		{
			_WebServiceFactory = webServiceFactory;
		}

		public Ergebnis<System.Collections.Generic.IList<StkzEan>> HoleSortimentskennzeichenListe(ServerParameter serverParameter, System.DateTime letzterAbruf)
		{
			try
			{
				var sortimentskennzeichenListe = _HoleSortimentskennzeichenListe(serverParameter, letzterAbruf);
				// Only null is a failure here; an empty list is returned as success, and the
				// caller decides what that means.
				if (sortimentskennzeichenListe == null)
				{
					return Ergebnis<System.Collections.Generic.IList<StkzEan>>.Fehlschlag(new FehlerObjekt(StaticsResourcen.Resourcen["Undefinierter_Fehler_aufgetreten"]));
				}
				return Ergebnis<System.Collections.Generic.IList<StkzEan>>.Erfolg(sortimentskennzeichenListe);
			}
			catch (System.Exception ex)
			{
				// Exceptions from proxy creation or from the service call end here, carrying only
				// the exception message.
				return Ergebnis<System.Collections.Generic.IList<StkzEan>>.UnerwarteterFehler(new FehlerObjekt(ex.Message));
			}
		}

		private System.Collections.Generic.IList<StkzEan> _HoleSortimentskennzeichenListe(ServerParameter serverParameter, System.DateTime letzterAbruf)
		{
			var iWebSortimentkennzeichenProxy = _CreateWebServiceProxy();
			// A missing proxy is turned into an exception so that it reaches the catch above and
			// is reported as an unexpected error.
			if (iWebSortimentkennzeichenProxy == null)
			{
				throw new System.Exception(StaticsResourcen.Resourcen["DerWebServiceFactoryKoennteKeinServiceErzeugen"]);
			}
			var result = iWebSortimentkennzeichenProxy.HoleSortimentskennzeichenListe(serverParameter, letzterAbruf);
			return result;
		}

		private IWebSortimentkennzeichenProxy _CreateWebServiceProxy()
		{
			return _WebServiceFactory.CreateService<IWebSortimentkennzeichenProxy>();
		}
	}
}
