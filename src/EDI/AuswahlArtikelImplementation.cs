/*
 * Exposes the article-selection operations of a WCF service and passes almost every call straight
 * to an IKatalogArtikelLader. ErgaenzeEansFuerKeyAgru adds its own step: it first builds search
 * parameters from an article key and a variant key. When that fails, it returns a localized error
 * message instead of calling the loader. UebernehmeArtikel also keeps the loader's last imported
 * article in ZuletztImportierterArtikel, so that property is read after that call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Datenzugriff;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using Implementationen.EDI.WebKatalog;

namespace Implementationen.EDI
{
    /// <summary>
    /// Exception details are kept out of the faults sent to clients, so callers only see generic
    /// faults.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class AuswahlArtikelImplementation : ImplementationenBasis<AuswahlArtikel, IAuswahlArtikelMapper>, IAuswahlArtikelService
    {
        private readonly IKatalogArtikelLader _KatalogArtikelLader;
        private readonly IArtikelListenSuchParameterErsteller _ArtikelListenSuchParameterErsteller;
        /// <summary>
        /// Created on first use by _ResourcenManager; only the error path of
        /// ErgaenzeEansFuerKeyAgru reads it.
        /// </summary>
        private IWinWaResourcenManager _WinWaResourcenManager;

        protected IWinWaResourcenManager _ResourcenManager
        {
            get
            {
                return _WinWaResourcenManager ?? (_WinWaResourcenManager = new WinWaResourcenManager());
            }
        }

        /// <summary>
        /// Set only by UebernehmeArtikel and holds the loader's value from the most recent such
        /// call; it stays null until then.
        /// </summary>
        public Artikel ZuletztImportierterArtikel
        {
            get;
            private set;
        }

        /// <summary>
        /// Passes a null mapper to the base class and uses the default loader and parameter
        /// builder.
        /// </summary>
        public AuswahlArtikelImplementation()
            : this(null, new KatalogArtikelLader(), new ArtikelListenSuchParameterErsteller())
        {
        }

        public AuswahlArtikelImplementation(IAuswahlArtikelMapper mapper, IKatalogArtikelLader katalogArtikelLader, IArtikelListenSuchParameterErsteller artikelListenSuchParameterErsteller)
            : base(mapper)
        {
            _KatalogArtikelLader = katalogArtikelLader;
            _ArtikelListenSuchParameterErsteller = artikelListenSuchParameterErsteller;
        }

        /// <summary>
        /// Same as the previous constructor, but also hands a session factory to the base class.
        /// </summary>
        public AuswahlArtikelImplementation(IAuswahlArtikelMapper mapper, IDbSessionFactory sessionFactory, IKatalogArtikelLader katalogArtikelLader, IArtikelListenSuchParameterErsteller artikelListenSuchParameterErsteller)
            : base(mapper, sessionFactory)
        {
            _KatalogArtikelLader = katalogArtikelLader;
            _ArtikelListenSuchParameterErsteller = artikelListenSuchParameterErsteller;
        }

        /// <summary>
        /// Impersonation Allowed lets the operation run under the caller's identity when the host
        /// is configured to impersonate.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public virtual AuswahlArtikelListeOderKonditionenAntwortNachricht GetArtikelMitKonditionenNachFilterUndSortierung(ServerParameter serverParameter, string ean, string lieferantenGln, string katalognummer)
        {
            return _KatalogArtikelLader.HoleArtikelMitKonditionenNachFilterungUndSortierung(serverParameter, ean, lieferantenGln, katalognummer);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]

        public AuswahlArtikelListeAntwortNachricht GetArtikelAuswahlNachFilterUndSortierung(ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung)
        {
            return _KatalogArtikelLader.HoleArtikelAuswahlNachFilterungUndSortierung(parameter, suchparameter, sortierung);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]

        public AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKatalogArtikelOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string liefIlnummer,
                                                                                                                         DateTime? liefertermin, bool? nosFaehig)
        {
            return _KatalogArtikelLader.HoleKatalogArtikelOderKonditionen(parameter, keyAgru, keyAaus, liefIlnummer, liefertermin, nosFaehig);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]

        public AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKataloglisteOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string land, string liefIlnummer,
                                                                                                              DateTime? liefertermin, bool? nosFaehig)
        {
            return _KatalogArtikelLader.HoleKataloglisteOderKonditionen(parameter, keyAgru, keyAaus, land, liefIlnummer, liefertermin, nosFaehig);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]

        public AuswahlArtikelListeOderKonditionenAntwortNachricht UebernehmeArtikel(ServerParameter parameter, AuswahlArtikel artikel)
        {
            // The loader's ZuletztImportierterArtikel is copied right after the call, so the
            // property reflects the article just taken over.
            AuswahlArtikelListeOderKonditionenAntwortNachricht antwortNachricht = _KatalogArtikelLader.UebernehmeArtikel(parameter, artikel);
            ZuletztImportierterArtikel = _KatalogArtikelLader.ZuletztImportierterArtikel;
            return antwortNachricht;
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]

        public ListenArtikelAntwortNachricht UebernehmeMehrereArtikel(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe)
        {
            return _KatalogArtikelLader.UebernehmeMehrereArtikel(parameter, auswahlArtikelListe);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeEansFuerAuswahlArtikel(ServerParameter parameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus)
        {           
            return _KatalogArtikelLader.ErgaenzeArtikelEanFuer(parameter, auswahlArtikel, keyAgru, keyAaus);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeEansFuerKeyAgru(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            // A null result means the article or its supplier was not found, or a lookup failed;
            // in that case the loader is not called at all.
            ArtikelListenSuchParameter suchParameter = _ArtikelListenSuchParameterErsteller.ErstelleAus(parameter, keyAgru, keyAaus);
            if (suchParameter != null)
            {
                return _KatalogArtikelLader.ErgaenzeArtikelEanFuer(parameter, suchParameter, keyAgru, keyAaus);
            }

            // The culture is set from the caller's language before the resource text is read, so
            // the message comes in that language. keyAgru and keyAaus are passed to it as format
            // arguments.
            _ResourcenManager.SetzeKulturAusSprache(parameter.Sprache);
            string fehler = string.Format(_ResourcenManager["FehlerBeimArtikelListenSuchParameterErstellen"], keyAgru, keyAaus);
            LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, fehler, parameter.UserId, "IPOS");
            // The error goes both into the log and back to the caller in Fehlermeldung.
            return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehlermeldung = fehler };
        }
    }
}
