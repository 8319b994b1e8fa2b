/*
 * Implements IWebSortimentkennzeichenProxy on WebProxyBasis for IArtikelService. A single call
 * fetches the new codes since letzterAbruf, copies them into a list and closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Implementationen.Verschluesselung;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
	public class WebSortimentkennzeichenProxy : WebProxyBasis<GlobaleDefinitionen.WebService.IArtikelService>, IWebSortimentkennzeichenProxy
	{
		/// <summary>
		/// Uses the base defaults for binding, encryption and Mans lookup.
		/// </summary>
		public WebSortimentkennzeichenProxy()
		{
		}

		public WebSortimentkennzeichenProxy(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService) 
			: base(bindingFactory, cryptoProvider, mansService)
		{
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public System.Collections.Generic.IList<GlobaleDefinitionen.WebService.StkzEan> HoleSortimentskennzeichenListe(ServerParameter serverParameter, DateTime letzterAbruf)
		{
			var result = new List<StkzEan>();
			try
			{
				var iArtikelService = _Channel();
				var holeNeueSortimentskennzeichenFuer = iArtikelService.HoleNeueSortimentskennzeichenFuer(letzterAbruf);
				// ToList materializes the response before the channel is closed on the next line.
				result = holeNeueSortimentskennzeichenFuer.ToList();
				CloseChannel();
				ChannelFactory.Abort();
			}
			catch (Exception)
			{
				// On failure the factory is aborted and the exception rethrown, so
				// SortimentskennzeichenListeErmittler reports it as an unexpected error.
				ChannelFactory.Abort();
				throw;
			}
			return result;
		}
	}
}
