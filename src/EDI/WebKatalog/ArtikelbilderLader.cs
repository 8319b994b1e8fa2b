/*
 * Fetches article images from the web catalogue for a list of EANs. HoleArtikelbilder stores its
 * arguments in fields, then loads the Mans record for the current Mandant. It builds a search
 * parameter from the EANs plus that record's GLN, customer number and country, copies it into the
 * web-service form and asks an IWebBildProxy for the images. Any failure is logged and yields an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.GlobaleDefinitionen.Edi;
using GlobaleDefinitionen;
using Implementationen.WebService;

namespace Implementationen.EDI.WebKatalog
{
    public class ArtikelbilderLader : IArtikelbilderLader
    {
        private readonly IWebServiceFactory _WebServiceFactory;
        private readonly IMansService _MansService;
        private readonly ISuchParameterKopierer _SuchParameterKopierer;
        /// <summary>
        /// Per-call state, written by _Initialisiere at the start of each HoleArtikelbilder call
        /// and read by the private steps, which take no arguments.
        /// </summary>
        private ServerParameter _ServerParameter;
        private IList<string> _EanListe;

        public ArtikelbilderLader()
            : this(new WebServiceFactory(), new MansImplementation(), new SuchParameterKopierer())
        {
        }

		public ArtikelbilderLader(IWebServiceFactory webServiceFactory, IMansService mansService, ISuchParameterKopierer suchParameterKopierer)
        {
            _WebServiceFactory = webServiceFactory;
            _MansService = mansService;
            _SuchParameterKopierer = suchParameterKopierer;
        }

        public IList<WebServiceBild> HoleArtikelbilder(ServerParameter parameter, IList<string> aeanListe)
        {
            // Runs before the try block. Inside it, a null aeanListe makes ToArray throw and a
            // missing Mans record makes First throw; both end in the catch and return an empty
            // list.
            _Initialisiere(parameter, aeanListe);

            try
            {
                return _HoleArtikelbilder();
            }
            catch (System.Exception e)
            {
                LogSchreiber.SchreibeException(e, parameter.UserId, "IPOS");
                return new List<WebServiceBild>();
            }
        }

        private void _Initialisiere(ServerParameter parameter, IList<string> aeanListe)
        {
            _ServerParameter = parameter;
            _EanListe = aeanListe;
        }

        private IList<WebServiceBild> _HoleArtikelbilder()
        {
            Mans mandant = _LadeMandant();

            var artikelListenSuchParameter = new ArtikelListenSuchParameter
            {
                Eanliste = _EanListe.ToArray(),
            };

            _TrageKundenDatenInArtikelSuchParameterEin(mandant, artikelListenSuchParameter);

            WsArtikelListenSuchParameter wsArtikelSuchParameter = _SuchParameterKopierer.KopiereVon(artikelListenSuchParameter);

            IWebBildProxy webkatalog = _CreateWebkatalogProxy();

            return webkatalog.GetWebServiceBilder(wsArtikelSuchParameter);
        }

        private void _TrageKundenDatenInArtikelSuchParameterEin(Mans mandant, ArtikelListenSuchParameter artikelListenSuchParameter)
        {
            artikelListenSuchParameter.KundenGln = mandant.mans_ilnummer;
            artikelListenSuchParameter.KundenNr = mandant.mans_vertriebskundennr;
            artikelListenSuchParameter.CountryId = mandant.mans_land;
        }     

        private IWebBildProxy _CreateWebkatalogProxy()
        {
            return _WebServiceFactory.CreateService<IWebBildProxy>();
        }

        /// <summary>
        /// Filters on mans_mandant equal to _ServerParameter.Mandant and uses the first row.
        /// </summary>
        private Mans _LadeMandant()
        {
            return _MansService.HoleAlleFuerFilter(_ServerParameter, Filterkriterium.FilterkriterienFuer<Mans>(Filtertyp.Tabelle, Operator.Gleich, m => m.mans_mandant, _ServerParameter.Mandant)).First();
        }
    }
}
