using System;
using System.Collections.Generic;
using System.ServiceModel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.Verschluesselung;
using Implementationen.WebService;

namespace Implementationen.EDI.ManuelleArtikel
{
	/// <summary>
	/// Proxy for the picture service of the web catalogue (BildService.svc); the customer GLN and
	/// number of the search parameters are encrypted before the call.
	/// </summary>
	public class WebBildProxy : WebProxyBasis<IBildService>, IWebBildProxy
	{
		/// <summary>
		/// The parameterless constructor lets WebServiceFactory build this type through
		/// Activator.CreateInstance.
		/// </summary>
		public WebBildProxy()
		{
		}

		public WebBildProxy(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService)
			: base(bindingFactory, cryptoProvider, mansService)
		{
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public IList<WebServiceBild> GetWebServiceBilder(WsArtikelListenSuchParameter suchparameter)
		{
			_VerschluesseleMandantenDaten(suchparameter);
			try
			{
				var bilder = _Channel().GetWebServiceBilder(suchparameter) ?? new WebServiceBild[0];
				CloseChannel();
				return bilder;
			}
			catch (Exception)
			{
				ChannelFactory.Abort();
				throw;
			}
		}
	}
}
