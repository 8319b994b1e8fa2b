/*
 * Forwards article and catalog queries to a remote IArtikelService through a channel obtained from
 * the WebProxyBasis base class, and returns the service's answer. Each method first runs its
 * arguments through a base helper (_VerschluesseleMandantenDaten, _SetzeWebServiceParameter or
 * _Verschluessel) and only then calls _Channel(), so the request is sent in the prepared form.
 * Only GetArtikelAuswahlNachFilterUndSortierung closes the channel and aborts the ChannelFactory
 * itself; the other methods do neither. The two catalog-article calls fill empty purchase
 * currencies in the returned price lists with "EUR" before returning.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System;
using System.ServiceModel;

namespace Implementationen.EDI
{
	public class WebArtikelProxy : WebProxyBasis<GlobaleDefinitionen.WebService.IArtikelService>, IWebArtikelProxy
	{
		public WebArtikelProxy()
		{
		}

		public WebArtikelProxy(IBindingFactory bindingFactory, Verschluesselung.ICryptoProvider cryptoProvider, IMansService mansService) :
			base(bindingFactory, cryptoProvider, mansService)
		{
		}

		public WebArtikelProxy(string url) : base(url)
		{
		}

		public WebArtikelProxy(IBindingFactory bindingFactory, Verschluesselung.ICryptoProvider cryptoProvider, IMansService mansService, string url) :
			base(bindingFactory, cryptoProvider, mansService, url)
		{
		}

		/// <summary>
		/// With ImpersonationOption.Allowed, WCF runs this operation under the caller's identity
		/// only when the service host is set to impersonate callers for all operations.
		/// </summary>
		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierung(WsArtikelListenSuchParameter suchparameter, string sortierung)
		{
			_VerschluesseleMandantenDaten(suchparameter);

			AuswahlArtikel[] webAnswer = new AuswahlArtikel[0];
			try
			{
				GlobaleDefinitionen.WebService.IArtikelService webservice = _Channel();
				webAnswer = webservice.GetArtikelAuswahlNachFilterUndSortierung(suchparameter, sortierung);
				// On success the channel is closed and the factory aborted, and the catch below
				// also aborts, so the factory is released on both paths; throw; then rethrows the
				// original exception with its stack trace.
				CloseChannel();
				ChannelFactory.Abort();
			}
			catch (Exception)
			{
				ChannelFactory.Abort();
				throw;
			}
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierungFuerKatalog(WsArtikelListenSuchParameter suchparameter)
		{
			_VerschluesseleMandantenDaten(suchparameter);

			// There is no try/catch here, so a service exception propagates unchanged and this
			// method neither closes the channel nor aborts the factory.
			AuswahlArtikel[] webAnswer = _Channel().GetArtikelAuswahlNachFilterUndSortierungFuerKatalog(suchparameter);
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public KatalogArtikel[] HoleKatalogArtikel(ServerParameter parameter, string liefGln, string countryId, KatalogArtikelSchluessel[] schluesselliste)
		{
			// The remote call takes a WebServiceParameter instead of the ServerParameter, so a
			// fresh one is populated from parameter by _SetzeWebServiceParameter before the call.
			var wsParameter = new WebServiceParameter();
			_SetzeWebServiceParameter(parameter, wsParameter);

			KatalogArtikel[] webAnswer = _Channel().HoleKatalogArtikel(wsParameter, liefGln, countryId, schluesselliste);
			// The price list may be null here; like HoleKatalogArtikelFuer, this loop checks for
			// null.
			foreach (KatalogArtikel katalogArtikel in webAnswer)
			{
				if (katalogArtikel.Preise == null) continue;
				//Default Währung sonst gibts fehler im Schema.
				katalogArtikel.Preise.ForEach(p => p.EkWaehrung = string.IsNullOrEmpty(p.EkWaehrung) ? "EUR" : p.EkWaehrung);
				katalogArtikel.Preise.ForEach(p => p.VkWaehrung = string.IsNullOrEmpty(p.EkWaehrung) ? "EUR" : p.EkWaehrung);
			}
			// The returned array is the one received from the service, with its price entries
			// changed in place; for example, an entry with EkWaehrung "" leaves with "EUR", and
			// one with "CHF" keeps it.
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public KatalogArtikel HoleKatalogArtikelFuer(WsArtikelListenSuchParameter suchparameter, string sortierung)
		{
			_VerschluesseleMandantenDaten(suchparameter);
			KatalogArtikel webAnswer = _Channel().HoleKatalogArtikelFuer(suchparameter, sortierung);
			if (webAnswer.Preise != null)
			{
				//Default Währung sonst gibts fehler im Schema.
				webAnswer.Preise.ForEach(p => p.EkWaehrung = string.IsNullOrEmpty(p.EkWaehrung) ? "EUR" : p.EkWaehrung);
				webAnswer.Preise.ForEach(p => p.VkWaehrung = string.IsNullOrEmpty(p.EkWaehrung) ? "EUR" : p.EkWaehrung);
			}
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public KatalogArtikel GetKatalogArtikelNachFilterFuerKatalog(WsArtikelListenSuchParameter suchparameter)
		{
			_VerschluesseleMandantenDaten(suchparameter);

			KatalogArtikel webAnswer = _Channel().GetKatalogArtikelNachFilterFuerKatalog(suchparameter);
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public SchaufensterArtikelImport HoleSchaufensterArtikel(ServerParameter parameter, DateTime datum)
		{
			var wsParameter = new WebServiceParameter();
			_SetzeWebServiceParameter(parameter, wsParameter);

			SchaufensterArtikelImport webAnswer = _Channel().HoleSchaufensterArtikel(wsParameter, datum);
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public KatalogArtikelSchluessel[] HoleGeaenderteKatalogArtikel(string kundenGln, string kundenNr, string abdatum)
		{
			_VerschluesselParameter(ref kundenGln, ref kundenNr, ref abdatum);

			KatalogArtikelSchluessel[] webAnswer = _Channel().HoleGeaenderteKatalogArtikel(kundenGln, kundenNr, abdatum);
			return webAnswer;
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public ArtikelSucheErgebnis HoleArtikelSucheErgebnisFuer(WsArtikelListenSuchParameter suchparameter)
		{
			_VerschluesseleMandantenDaten(suchparameter);

			ArtikelSucheErgebnis webAnswer = _Channel().HoleArtikelSucheErgebnisFuer(suchparameter);
			return webAnswer;
		}

		/// <summary>
		/// Each argument, including the date passed as a string, is overwritten through ref with
		/// the result of _Verschluessel, so the caller's variables hold the converted values
		/// afterwards.
		/// </summary>
		private void _VerschluesselParameter(ref string kundenGln, ref string kundenNr, ref string abdatum)
		{
			kundenGln = _Verschluessel(kundenGln);
			kundenNr = _Verschluessel(kundenNr);
			abdatum = _Verschluessel(abdatum);
		}
	}
}
