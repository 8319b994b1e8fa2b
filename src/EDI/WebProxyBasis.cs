/*
 * Base class for WCF clients of contract T. The constructors build the binding and endpoint
 * address either from defaults or from a given URL, then point _Channel at a method that raises
 * MaxItemsInObjectGraph on every operation before handing out the channel. Derived classes call
 * _SetzeWebServiceParameter, which loads the client's Mans record on first use and caches it in
 * _Mandant. It then writes the record's GLN and customer number into the parameter object in
 * encrypted form. CloseChannel closes both the channel factory and the client.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Implementationen.Verschluesselung;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
	public abstract class WebProxyBasis<T> : ClientBase<T> where T : class
	{
		private readonly ICryptoProvider _CryptoProvider;

		private readonly IMansService _MansService;

		/// <summary>
		/// Derived classes obtain the channel by invoking this delegate rather than reading
		/// base.Channel directly, so the serializer limit is raised first.
		/// </summary>
		protected Func<T> _Channel;

		private Mans _Mandant;

		protected WebServiceParameter _WebServiceParameter;

		protected WebProxyBasis()
			: this(new BindingFactory(), new ElvoNexCryptoProvider(), new MansImplementation())
		{
		}

		protected WebProxyBasis(string url)
			: this(new BindingFactory(), new ElvoNexCryptoProvider(), new MansImplementation(), url)
		{
		}

		protected WebProxyBasis(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService)
			: base(bindingFactory.WebCatalogBinding(), new EndpointFabrik().Erzeuge<EndpointAddress>(typeof(T)))
		{
			_CryptoProvider = cryptoProvider;
			_Channel = _CreateChannel;
			_MansService = mansService;
		}

		protected WebProxyBasis(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService, string url)
			: base(bindingFactory.WebCatalogBinding(url), new EndpointFabrik(url).Erzeuge<EndpointAddress>(typeof(T)))
		{
			_CryptoProvider = cryptoProvider;
			_Channel = _CreateChannel;
			_MansService = mansService;
		}

		private T _CreateChannel()
		{
			// The limit is changed before base.Channel is read, because the channel is built from
			// this endpoint description; raising it to int.MaxValue lets large result lists be
			// deserialized.
			foreach (var item in base.Endpoint.Contract.Operations)
			{
				var dataContractSerializerOperationBehavior = item.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
				if (dataContractSerializerOperationBehavior != null)
				{
					dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = int.MaxValue;
				}
			}
			return base.Channel;
		}

		public void CloseChannel()
		{
			ChannelFactory.Close();
			Close();
		}

		protected void _SetzeWebServiceParameter(ServerParameter serverParameter, IWebServiceParameter wsParameter)
		{
			// The Mans record is loaded only once per instance, so later calls reuse it even if
			// serverParameter names another Mandant.
			if (_Mandant == null)
			{
				_HoleMandantenDaten(serverParameter);
			}
			SetzeParameterIn(wsParameter);
		}

		private void _HoleMandantenDaten(ServerParameter serverParameter)
		{
			// First() throws InvalidOperationException when no Mans row matches the Mandant.
			_Mandant = _MansService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer<Mans>(Filtertyp.MitFilterListe, Operator.Gleich, (Mans m) => m.mans_mandant, serverParameter.Mandant)).First();
		}

		/// <summary>
		/// _Mandant must already be loaded, for example through _SetzeWebServiceParameter, or this
		/// throws a NullReferenceException.
		/// </summary>
		public void SetzeParameterIn(IWebServiceParameter parameter)
		{
			parameter.KundenGln = _Mandant.mans_ilnummer;
			parameter.KundenNr = _Mandant.mans_vertriebskundennr;
			_VerschluesseleMandantenDaten(parameter);
		}

		protected void _VerschluesseleMandantenDaten(IWebServiceParameter suchparameter)
		{
			// The values are encrypted in place, right after SetzeParameterIn has written the
			// plain values, so each call encrypts them only once.
			suchparameter.KundenGln = _Verschluessel(suchparameter.KundenGln);
			suchparameter.KundenNr = _Verschluessel(suchparameter.KundenNr);
		}

		protected string _Verschluessel(string eingabe)
		{
			return _CryptoProvider.Encrypt(eingabe);
		}
	}
}
