/*
 * Client proxy for the supplier service built on WebProxyBasis. Each of its two operations first
 * fills customer GLN and number into the caller's search parameter from a WebServiceParameter
 * derived from the ServerParameter. It then forwards the search parameter through the base's
 * channel and returns the result unchecked, leaving WsLieferantenLader to test ErgebnisCode.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.Verschluesselung;
using System.ServiceModel;

namespace Implementationen.EDI
{
    public class WebLieferantenProxy : WebProxyBasis<ILieferantenService>, IWebLieferantenProxy
    {
        /// <summary>
        /// Lets WebServiceFactory create the proxy with Activator.CreateInstance(type), which
        /// requires a public parameterless constructor.
        /// </summary>
        public WebLieferantenProxy()
        { }

        public WebLieferantenProxy(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService)
            :base(bindingFactory, cryptoProvider, mansService)
        {}

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public LieferantenErgebnis SucheLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter)
        {
            // Modifies the passed suchparameter in place, so the caller's object keeps the
            // filled-in KundenGln and KundenNr after the call.
            _ErgaenzeUndVerschluesseleSuchparameter(parameter, suchparameter);
            var ergebnis = _Channel.Invoke().SucheLieferanten(suchparameter);
            return ergebnis;
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public LieferantenErgebnis HoleLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter)
        {
            _ErgaenzeUndVerschluesseleSuchparameter(parameter, suchparameter);
            var ergebnis = _Channel.Invoke().HoleLieferanten(suchparameter);
            return ergebnis;
        }

        private void _ErgaenzeUndVerschluesseleSuchparameter(ServerParameter parameter, LieferantenSuchParameter suchparameter)
        {
            var webServiceParameter = new WebServiceParameter();
            _SetzeWebServiceParameter(parameter, webServiceParameter);
            _TrageWebServiceParameterInSuchParameterEin(suchparameter, webServiceParameter);
        }

        /// <summary>
        /// Copies only these two fields; all other search fields stay as the caller set them.
        /// </summary>
        private static void _TrageWebServiceParameterInSuchParameterEin(LieferantenSuchParameter suchparameter, WebServiceParameter webServiceParameter)
        {
            suchparameter.KundenGln = webServiceParameter.KundenGln;
            suchparameter.KundenNr = webServiceParameter.KundenNr;
        }
    }
}
