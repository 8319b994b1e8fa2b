/*
 * Loads articles from a web catalog service and hands them to an importer that turns them into
 * local articles, conditions or EAN additions. Each public entry point first loads the client
 * record, copies its GLN, customer number and country into the search parameters, converts them
 * into the web-service type, and queries a proxy whose URL comes from an option setting. The
 * results are then either returned as a selection list or passed on to the catalog importer.
 * Several paths share instance fields: `_AeanListe` is filled just before `_ErstelleSuchEansListe`
 * reads it, and `_PruefeParameter` stores the server parameter, EAN, GLN and catalog number for
 * the methods that follow it. Because of this, calls on one instance overwrite each other's stored
 * values.
 */
namespace Implementationen.EDI.WebKatalog
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Artikelverwaltung;
    using GlobaleDefinitionen.Extensions;
    using GlobaleDefinitionen.WebService;
    using Implementationen;
    using IArtikelService = Implementationen.IArtikelService;

    using ElvoNex;
    using ElvoNex.Resourcen;

    // In Wamas WebAnw\Wa_Kaufteil.aspx.cs implementierte Methoden für keine Code-Duplikation verwünden

    public class KatalogArtikelLader : IKatalogArtikelLader
    {
        /// <summary>
        /// Option key passed to `_OptiService.HoleStringWertMitDefault` to read the catalog service
        /// URL. If the setting is missing, the empty default is what reaches `_WebServiceFactory`.
        /// </summary>
        private const int _UrlFuerWebKatalog = 5055;

        /// <summary>
        /// Collaborators come in through the constructor and are never reassigned. The
        /// parameterless constructor creates the concrete implementations.
        /// </summary>
        private readonly IAeanService _AeanService;
        private readonly IArtikelAusKatalogImportierer _ArtikelAusKatalogImportierer;
        private readonly IArtikelnummerZuweiser _ArtikelnummerZuweiser;
        private readonly IHerstellerUndLieferantenBearbeiter _HerstellerUndLieferantenBearbeiter;
        private readonly IMansService _MansService;
        private readonly IWebServiceFactory _WebServiceFactory;
        private readonly ISuchParameterKopierer _SuchParameterKopierer;
        private readonly IArtikelService _ArtikelService;
        private readonly IOptiService _OptiService;
        /// <summary>
        /// Written by `_PruefeParameter` and read later by `_ErstelleSuchParameter`,
        /// `_ImportiereKatalogArtikel` and the error texts. It is only valid after a call to
        /// `HoleArtikelMitKonditionenNachFilterungUndSortierung`.
        /// </summary>
        private ServerParameter _ServerParameter;
        /// <summary>
        /// Cached only by `_HoleKatalogArtikelArtikelFuer`. Once it is set, that method keeps using
        /// it even if a later call passes a different client. Every other path reloads the client
        /// on each call.
        /// </summary>
        private Mans      _Mandant;
        private string _Ean;
        private string _LieferantenGln;
        private string _Katalognummer;
        /// <summary>
        /// Assigned only when the catalog number is not blank. A blank number leaves this field
        /// unchanged, so the error texts show whatever value it already held.
        /// </summary>
        private string _KatalognummerImFehlertext;
        /// <summary>
        /// Set by the two catalog methods from `_AeanService` and read by `_ErstelleSuchEansListe`.
        /// It therefore has to be assigned before the search parameters are built.
        /// </summary>
        protected IList<string> _AeanListe;

        private IWinWaResourcenManager _WinWaResourcenManager;
        /// <summary>
        /// Creates the resource manager lazily on first access and reuses it afterwards.
        /// </summary>
        protected IWinWaResourcenManager _ResourcenManager => _WinWaResourcenManager ?? (_WinWaResourcenManager = new WinWaResourcenManager());

        // Nur für Tests
        public Artikel ZuletztImportierterArtikel => _ArtikelAusKatalogImportierer.ZuletztImportierterArtikel;

        /// <summary>
        /// Chains to the injecting constructor with the default implementation of each service.
        /// </summary>
        public KatalogArtikelLader()
            : this(
                new WebServiceFactory(),
                new MansImplementation(),
                new ArtikelnummerZuweiser(),
                new AeanImplementation(),
                new HerstellerUndLieferantenBearbeiter(),
                new ArtikelAusKatalogImportierer(),
                new SuchParameterKopierer(),
                new ArtikelImplementation(),
                new OptiImplementation())
        {
        }

        // Konstruktor für die Tests
        public KatalogArtikelLader(
            IWebServiceFactory webServiceFactory,
            IMansService mansService,
            IArtikelnummerZuweiser artikelnummerZuweiser,
            IAeanService aeanService,
            IHerstellerUndLieferantenBearbeiter herstellerUndLieferantenBearbeiter,
            IArtikelAusKatalogImportierer artikelAusKatalogImportierer,
            ISuchParameterKopierer suchParameterKopierer ,
            IArtikelService artikelService,
            IOptiService optiService)
        {
            _WebServiceFactory = webServiceFactory;
            _MansService = mansService;
            _ArtikelnummerZuweiser = artikelnummerZuweiser;
            _AeanService = aeanService;
            _HerstellerUndLieferantenBearbeiter = herstellerUndLieferantenBearbeiter;
            _ArtikelAusKatalogImportierer = artikelAusKatalogImportierer;
            _SuchParameterKopierer = suchParameterKopierer;
            _ArtikelService = artikelService;
            _OptiService = optiService;
        }

        /// <summary>
        /// Any exception from the lookup is logged and turned into an empty list. Callers see the
        /// same result for a failure as for a search with no hits.
        /// </summary>
        public AuswahlArtikelListeAntwortNachricht HoleArtikelAuswahlNachFilterungUndSortierung(ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung)
        {
            try
            {
                return _HoleArtikelAuswahlNachFilterungUndSortierung(parameter, suchparameter, sortierung);
            }
            catch (Exception exception)
            {
                LogSchreiber.SchreibeLogEintrag(
                    LogLevel.Error,
                    $"Fehler beim Artikelabruf aus zentr. Artikelstamm.",
                    parameter.UserId,
                    "IPOS",
                    exception);

                    // Returns an empty collection rather than a null `Inhalt`, so callers such as
                    // `_HoleAuswahlArtikelListeOderKonditionenAntwortNachricht` can read `Count`
                    // safely.
                    return new AuswahlArtikelListeAntwortNachricht
                    {
                        Inhalt = new ObservableCollection<AuswahlArtikel>()
                    };
            }        
        }

        /// <summary>
        /// Looks up the EANs for the article key pair, searches the catalog with them, and returns
        /// either the hit list or the imported conditions, depending on how many articles were
        /// found.
        /// </summary>
        public AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKataloglisteOderKonditionen(
            ServerParameter parameter,
            int keyAgru,
            byte keyAaus,
            string   land,
            string   liefIlnummer,
            DateTime? liefertermin,
            bool? nosFaehig)
        {
            // Stored in the field because `_ErstelleSuchEansListe` reads it from there, not from a
            // parameter.
            _AeanListe = _HoleAeanListe(parameter, keyAgru, keyAaus);

            // With no EANs there is nothing to search, so an empty answer is returned without
            // calling the web service.
            if (_AeanListe == null || _AeanListe.Count == 0)
            {
                return new AuswahlArtikelListeOderKonditionenAntwortNachricht();
            }

            var suchparameter = new ArtikelListenSuchParameter
            {
                Eanliste = _ErstelleSuchEansListe(),
                LiefHerstGln = liefIlnummer,
                Liefertermin = liefertermin,
                NosFaehig = nosFaehig,
                CountryId = land
            };

            // Uses no sort order. A failed lookup comes back as an empty list here, which ends in
            // an empty answer at the count check.
            AuswahlArtikelListeAntwortNachricht auswahlArtikelListe = HoleArtikelAuswahlNachFilterungUndSortierung(parameter, suchparameter, string.Empty);

            return _HoleAuswahlArtikelListeOderKonditionenAntwortNachricht(parameter, auswahlArtikelListe);
        }

        /// <summary>
        /// Like `HoleKataloglisteOderKonditionen`, but it asks the proxy for a single catalog
        /// article and imports it directly instead of going through a selection list.
        /// </summary>
        public AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKatalogArtikelOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string liefIlnummer, DateTime? liefertermin, bool? nosFaehig)
        {
            _AeanListe = _HoleAeanListe(parameter, keyAgru, keyAaus);

            if (_AeanListe == null || _AeanListe.Count == 0)
            {
                // Logged at debug level only; the caller receives an empty answer with no error
                // text.
                LogSchreiber.SchreibeLogEintrag(
                       LogLevel.Debug,
                      $"Keine EANs für WS-Abfrage: KeyAgru: {keyAgru}, KeyAaus: {keyAaus}",
                       parameter.UserId,
                      "IPOS");

                return new AuswahlArtikelListeOderKonditionenAntwortNachricht();
            }

            var suchparameter = new ArtikelListenSuchParameter
            {
                Eanliste     = _ErstelleSuchEansListe(),
                LiefHerstGln = liefIlnummer,
                Liefertermin = liefertermin, 
                NosFaehig    = nosFaehig
            };

            // Unlike the list path, this call has no catch, so proxy or client-loading exceptions
            // reach the caller.
            KatalogArtikel katalogArtikel = _HoleKatalogArtikelArtikelFuer(parameter, suchparameter, string.Empty);

            return _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelImportieren(parameter, katalogArtikel);
        }

        /// <summary>
        /// Imports one article the user picked from a catalog selection list.
        /// </summary>
        public AuswahlArtikelListeOderKonditionenAntwortNachricht UebernehmeArtikel(ServerParameter parameter, AuswahlArtikel auswahlArtikel)
        {
            return _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelListeImportieren(parameter, auswahlArtikel);
        }

        /// <summary>
        /// Imports several picked articles in a single importer call.
        /// </summary>
        public ListenArtikelAntwortNachricht UebernehmeMehrereArtikel(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe)
        {
            return _ArtikelAusKatalogImportierer.MehrereArtikelAusKatalogartikelListeImportieren(parameter, auswahlArtikelListe);
        }
        
        /// <summary>
        /// Validates and stores the input, builds the search parameters, and queries the catalog by
        /// order number. A null result or an exception becomes an error answer; a found article is
        /// imported.
        /// </summary>
        public AuswahlArtikelListeOderKonditionenAntwortNachricht HoleArtikelMitKonditionenNachFilterungUndSortierung(
            ServerParameter serverParameter,
            string          ean,
            string          lieferantenGln,
            string          katalognummer)
        {
            // Must run first: it sets `_ServerParameter`, `_Ean`, `_LieferantenGln` and
            // `_Katalognummer`, which `_ErstelleSuchParameter` and `_ImportiereKatalogArtikel`
            // read.
            _PruefeParameter(serverParameter, ean, lieferantenGln, katalognummer);

            ArtikelListenSuchParameter suchParameter   = _ErstelleSuchParameter();
            // The proxy takes the web-service parameter type, so the domain parameters are copied
            // into it.
            WsArtikelListenSuchParameter wsSuchParameter = _SuchParameterKopierer.KopiereVon(suchParameter);

           KatalogArtikel KatalogArtikel;

            try
            {
                IWebArtikelProxy proxy = _CreateWebkatalogProxy(serverParameter);

                KatalogArtikel = proxy.GetKatalogArtikelNachFilterFuerKatalog(wsSuchParameter);

                if (KatalogArtikel == null)
                {
                    // A null article is reported as "not found" with the stored EAN, GLN and
                    // catalog number. Nothing is logged on this path.
                    return _ErzeugeFehlermeldung();
                }
            }
            catch (Exception ex)
            {
                // Built from the stored fields, not the method arguments, so the EAN shown is the
                // one after `EntferneFuehrendeNullen`.
                string fehlerMeldung = "Fehler beim Abruf des WebService-Artikels:\r\n  EAN = " + _Ean + "\r\n  Gln = " + _LieferantenGln + "\r\n  Katalog = " + _KatalognummerImFehlertext;
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehlerMeldung, serverParameter.UserId, "IPOS", ex);
                return new AuswahlArtikelListeOderKonditionenAntwortNachricht { Fehlermeldung = fehlerMeldung, Fehler = new FehlerObjekt(ex.Message)};
            }

            // Runs outside the try block, so exceptions raised while importing reach the caller.
            return _ImportiereKatalogArtikel(KatalogArtikel);
        }

        // UI-Methoden
        public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeArtikelEanFuer(ServerParameter serverParameter, ArtikelListenSuchParameter suchparameter, int keyAgru, byte keyAaus)
        {
            // The private method catches its own exceptions, so this catch is only reached if that
            // method's error handling throws. It returns the innermost exception message.
            try
            {
                return _ErgaenzeArtikelEanFuer(serverParameter, suchparameter, keyAgru, keyAaus);
            }
            catch (Exception ex)
            {
                return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehlermeldung = _FehlerMeldung(ex)};
            }
        }

        // WebAnw
        public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeArtikelEanFuer(ServerParameter serverParameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus)
        {
            try
            {
                return _ErgaenzeArtikelEanFuer(serverParameter, auswahlArtikel, keyAgru, keyAaus);
            }
            catch (Exception ex)
            {
                return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehlermeldung = _FehlerMeldung(ex) };
            }
        }

        //  WebAnw
        private AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht _ErgaenzeArtikelEanFuer(ServerParameter serverParameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus)
        {
            try
            {
                // Sets the culture first so the resource texts used below come out in the caller's
                // language.
                _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);

                return _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelErgaenzen(serverParameter, auswahlArtikel, keyAgru, keyAaus);
            }
            catch (Exception ex)
            {
                // The format arguments are the key pair and the selection article, in that order.
                string fehlermeldung = string.Format(_ResourcenManager["FehlerbeimEANErgaenzenfuerArtikelueberAuswahlArtikel"], keyAgru, keyAaus, auswahlArtikel);
                ElvoNex.LogSchreiber.SchreibeException(ex, serverParameter.UserId, "IPOS");
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehlermeldung, serverParameter.UserId, "KatalogArtikelLader");
                return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht {Fehlermeldung = fehlermeldung};
            }
        }

        // WinWa ALSO
        // Entspricht in etwa Methode OnErgaenzeEanZuArtikelMUWS der Datei IPOS/Controller/Kaufteil/UC_Kaufteil.cs
        private AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht _ErgaenzeArtikelEanFuer(ServerParameter serverParameter, ArtikelListenSuchParameter suchparameter, int keyAgru, byte keyAaus)
        {
            try
            {
                // Sets the culture before any resource lookup in this method.
                _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);

                Mans mandant = _LadeMandant(serverParameter);

                // Fills in customer GLN, number and country from the client record, replacing
                // whatever the caller put in those fields.
                _TrageKundenDatenInArtikelSuchParameterEin(mandant, suchparameter);

                WsArtikelListenSuchParameter wsSuchParameter = _SuchParameterKopierer.KopiereVon(suchparameter);

                IWebArtikelProxy proxy = _CreateWebkatalogProxy(serverParameter);

                ArtikelSucheErgebnis ergebnis = proxy.HoleArtikelSucheErgebnisFuer(wsSuchParameter);

                // Checks run in a fixed order: customer not permitted, then no data, then a list
                // result, and only then the single catalog article.
                if (ergebnis.KundeNichtErlaubt)
                {
                    return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht
                    {
                        Fehlermeldung = _ResourcenManager["KundedarfnichtaufWebServicezugreifen"]
                    };
                }

                if (ergebnis.KeinDatenGefunden)
                {
                    return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht
                    {
                        Fehlermeldung = string.Format(_ResourcenManager["KeineDatenfuerdengewaehltenFilter"], suchparameter)
                    };
                }

                // Ist der Suchparameter selbst die EAN, so ist nicht onErgaenzeEanZuArtikelMUWS verpflichtend da MUWS eine Liste herausliefern KANN.
                if (ergebnis.AuswahlArtikelListe != null && ergebnis.AuswahlArtikelListe.Any())
                {
                    // Wenn mehrere Artikel vorliegen, müssen diese entweder auf einen Artikel reduziert werden
                    // oder vor der Auswahl der Artikel diese auf neue Artikelnummern zugeweisen werden
                    return _ErstelleEindeutigeListe(serverParameter, keyAgru, ergebnis);
                }

                // Reached when the search returned no list, so the single catalog article is used
                // for the EAN addition.
                return _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelErgaenzen(serverParameter, ergebnis.KatalogArtikel, keyAgru, keyAaus);
            }
            catch (Exception ex)
            {
                // Every exception on this path, including a missing client record, ends here as a
                // formatted, logged message.
                string fehlermeldung = string.Format(_ResourcenManager["FehlerbeimEANErgaenzenfuerArtikelueberArtikelListenSuchParameter"], keyAgru, keyAaus, suchparameter);
                ElvoNex.LogSchreiber.SchreibeException(ex, serverParameter.UserId, "IPOS");
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehlermeldung, serverParameter.UserId, "KatalogArtikelLader");
                return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehlermeldung = fehlermeldung };
            }
        }
       
        // Abgespeckte Verarbeitungsschleife aus _HoldeArtikelAuswahlDaten
        private AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht _ErstelleEindeutigeListe(ServerParameter serverParameter, int keyAgru, ArtikelSucheErgebnis ergebnis)
        {
            // Numbers must be assigned first, because the filters below decide by `Artikelnummer`.
            _WeiseArtikelnummernZu(serverParameter, ergebnis.AuswahlArtikelListe);

            // Artikelnummern-Liste Auswahl-Artikeln
            var liste = ergebnis.AuswahlArtikelListe.Where(x => !string.IsNullOrEmpty(x.Artikelnummer)).Select(x => x.Artikelnummer).Distinct().ToList();

            // If no entry received an article number, the full hit list is returned unchanged.
            AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht result = new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht
            {
                Inhalt = new ObservableCollection<AuswahlArtikel>(ergebnis.AuswahlArtikelListe.ToList())
            };

            if (liste.Any())
            {
                // Beide Artikelnummern zur Suche des eigenen Artikel holen
                ObservableCollection <Artikel> artikelListe = _ArtikelService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.ArtikelNummer, Operator.Gleich, "agru_key_agru", keyAgru));

                // Eingene Artikelnummer suchen und die aus der Liste löschen
                // Die anderen Artikelnummern sind aus der Sicht des Angebotsbesitzers NDQ, somit für den Einkauf nicht brauchbar.
                var keineEigeneArtikel = _ErstelleListOhneArtNrOderDerEigenArtNr(ergebnis, artikelListe.First().Grunddaten.agru_anr);

                var eindeutigeListe = new ObservableCollection<AuswahlArtikel>(keineEigeneArtikel.ToList());
                result.Inhalt = eindeutigeListe;
            }

            return result;
        }

        /// <summary>
        /// Keeps entries with no article number or with exactly the given number. The comparison
        /// uses `string.Equals`, which is case-sensitive.
        /// </summary>
        private IEnumerable<AuswahlArtikel> _ErstelleListOhneArtNrOderDerEigenArtNr(ArtikelSucheErgebnis ergebnis, string artnr) => ergebnis.AuswahlArtikelListe.Where(x => string.IsNullOrEmpty(x.Artikelnummer) || x.Artikelnummer.Equals(artnr));
        
        // UI-Methoden
        private AuswahlArtikelListeOderKonditionenAntwortNachricht _ImportiereKatalogArtikel(KatalogArtikel katalogartikel)
        {
            // Uses `_ServerParameter` stored by `_PruefeParameter`, not a passed argument.
            AuswahlArtikelListeOderKonditionenAntwortNachricht result = _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelImportieren(_ServerParameter, katalogartikel);

            // Errors are only logged; the result is returned to the caller either way.
            if (result.Fehler.HatFehler())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, $"{result.Fehler}", _ServerParameter.UserId, "IPOS");
            }

            return result;
        }

        // UI-Methoden
        private AuswahlArtikelListeAntwortNachricht _HoleArtikelAuswahlNachFilterungUndSortierung(ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung)
        {
            // Pipeline: load the client, add customer data, query the proxy, replace GLNs with
            // short names, then assign local article numbers.
            Mans mandant = _LadeMandant(parameter);

            _TrageKundenDatenInArtikelSuchParameterEin(mandant, suchparameter);

            IList<AuswahlArtikel> selektierteArtikelListe = _HoleAuswahlArtikel(parameter, suchparameter, sortierung);

            // Both steps modify the entries of `selektierteArtikelListe` before it is wrapped in
            // the result.
            _HerstellerUndLieferantenBearbeiter.ErsetzeGlnDurchKurzbezeichnung(parameter, selektierteArtikelListe);
            _WeiseArtikelnummernZu(parameter, selektierteArtikelListe);

            var result = new AuswahlArtikelListeAntwortNachricht { Inhalt = new ObservableCollection<AuswahlArtikel>(selektierteArtikelListe) };

            return result;
        }

        /// <summary>
        /// Delegates to `_AeanService`, which returns the EAN list for the key pair. The callers
        /// treat null and empty the same way.
        /// </summary>
        private IList<string> _HoleAeanListe(ServerParameter parameter, int keyAagru, byte keyAaus) => _AeanService.HoleEanListeFuer(parameter, keyAagru, keyAaus);

        /// <summary>
        /// Unlike the other paths, this one keeps the client record cached in `_Mandant` across
        /// calls.
        /// </summary>
        private KatalogArtikel _HoleKatalogArtikelArtikelFuer(ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung)
        {
            if (_Mandant == null)
            {
                _Mandant = _LadeMandant(parameter);
            }

            _TrageKundenDatenInArtikelSuchParameterEin(_Mandant, suchparameter);

            // Kopieren der Daten in lokale Webservice-Klassen
            WsArtikelListenSuchParameter wsSuchparameter = _SuchParameterKopierer.KopiereVon(suchparameter);

            IWebArtikelProxy proxy = _CreateWebkatalogProxy(parameter);

            // Returns the proxy's result as is, including null.
            // `HoleKatalogArtikelOderKonditionen` passes it straight to the importer.
            KatalogArtikel KatalogArtikel = proxy.HoleKatalogArtikelFuer(wsSuchparameter, sortierung);

            return KatalogArtikel;
        }

        /// <summary>
        /// Copies `_AeanListe` into an array for the `Eanliste` property. The callers check for
        /// null or empty beforehand.
        /// </summary>
        private string[] _ErstelleSuchEansListe()
        {
            var result = _AeanListe.ToArray();

            return result;
        }

        //  WebAnw
        private AuswahlArtikelListeOderKonditionenAntwortNachricht _ErzeugeFehlermeldung()
        {
            // Text for the not-found case, built from the fields stored by `_PruefeParameter`.
            return new AuswahlArtikelListeOderKonditionenAntwortNachricht
           {
                Fehlermeldung =
                    "WebService-Artikel nicht gefunden:\r\n  EAN = " + _Ean + "\r\n  Gln = " + _LieferantenGln + "\r\n  Katalog = " + _KatalognummerImFehlertext
            };
        }

        private AuswahlArtikelListeOderKonditionenAntwortNachricht _HoleAuswahlArtikelListeOderKonditionenAntwortNachricht(ServerParameter parameter, AuswahlArtikelListeAntwortNachricht auswahlArtikelListe)
        {
            // Count cases: more than one entry returns the list for selection, exactly one imports
            // that article, and zero gives an empty answer.
            if (auswahlArtikelListe.Inhalt.Count > 1)
            {
                return new AuswahlArtikelListeOderKonditionenAntwortNachricht
                {
                    Inhalt = auswahlArtikelListe.Inhalt
                };
            }

            return auswahlArtikelListe.Inhalt.Count == 1 ? _HoleKonditionenFuerEinenVorhandenenArtikel(parameter, auswahlArtikelListe) : new AuswahlArtikelListeOderKonditionenAntwortNachricht();
        }
        
        private AuswahlArtikelListeOderKonditionenAntwortNachricht _HoleKonditionenFuerEinenVorhandenenArtikel(ServerParameter parameter, AuswahlArtikelListeAntwortNachricht auswahlArtikelListe)
        {
            // `FirstOrDefault` is enough here because the caller has already checked that the
            // count is 1.
            AuswahlArtikel auswahlartikel = auswahlArtikelListe.Inhalt.FirstOrDefault(); // Hier nur den ersten Artikel holen, da dieser sonst mehrfach erzeugt wird

            return _ArtikelAusKatalogImportierer.ArtikelAusKatalogartikelListeImportieren(parameter, auswahlartikel);
        }

        /// <summary>
        /// Rejects a null server parameter and an empty EAN or GLN by throwing. The catalog number
        /// may be null or blank.
        /// </summary>
        private void _PruefeParameter(ServerParameter serverParameter, string ean, string lieferantenGln, string katalognummer)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            if (string.IsNullOrEmpty(ean))
            {
                throw new ArgumentException("ean");
            }
            if (string.IsNullOrEmpty(lieferantenGln))
            {
                throw new ArgumentException("lieferantenGln");
            }

            _ServerParameter = serverParameter;
            // The EAN is stored after `EntferneFuehrendeNullen`, and that stored form is used in
            // the search and in the error texts.
            _Ean             = ean.EntferneFuehrendeNullen();
            _LieferantenGln  = lieferantenGln;
            _Katalognummer   = katalognummer;

            // A blank catalog number ends the method here without touching
            // `_KatalognummerImFehlertext`.
            if (string.IsNullOrWhiteSpace(_Katalognummer))
            {
                return;
            }

            _KatalognummerImFehlertext = _Katalognummer;
        }

        private ArtikelListenSuchParameter _ErstelleSuchParameter()
        {
            // The EAN is searched as an order number with the prefix "EAN", so an `_Ean` of
            // "4012345" gives `BestNr` "EAN4012345".
            var suchParameter = new ArtikelListenSuchParameter
           {
                BestNr       = "EAN" + _Ean,
                LiefHerstGln = _LieferantenGln,
                Katalog      = _Katalognummer
            };

            // Needs `_ServerParameter` already set, so `_PruefeParameter` must have run first.
            Mans mandant = _LadeMandant(_ServerParameter);

            _TrageKundenDatenInArtikelSuchParameterEin(mandant, suchParameter);
            return suchParameter;
        }

        private IList<AuswahlArtikel> _HoleAuswahlArtikel(ServerParameter serverParameter, ArtikelListenSuchParameter suchparameter, string sortierung)
        {
            // Copies the search parameters into the web-service type and asks a freshly created
            // proxy for the filtered and sorted selection.
            WsArtikelListenSuchParameter wsSuchParameter = _SuchParameterKopierer.KopiereVon(suchparameter);

            IWebArtikelProxy proxy = _CreateWebkatalogProxy(serverParameter);

            return proxy.GetArtikelAuswahlNachFilterUndSortierung(wsSuchParameter, sortierung);
        }

        /// <summary>
        /// Overwrites customer GLN, customer number and country in place on the given parameter
        /// object.
        /// </summary>
        private void _TrageKundenDatenInArtikelSuchParameterEin(Mans mandant, ArtikelListenSuchParameter artikelListenSuchParameter)
        {
            artikelListenSuchParameter.KundenGln   = mandant.mans_ilnummer;
            artikelListenSuchParameter.KundenNr    = mandant.mans_vertriebskundennr;
            artikelListenSuchParameter.CountryId = mandant.mans_land;
        }

        private IWebArtikelProxy _CreateWebkatalogProxy(ServerParameter serverParameter)
        {
            // A new proxy is created on every call, using the URL read from the option setting for
            // `_UrlFuerWebKatalog`.
            string url = _OptiService.HoleStringWertMitDefault(serverParameter, _UrlFuerWebKatalog, string.Empty);
            return _WebServiceFactory.CreateService<IWebArtikelProxy>(url);
        }

        private Mans _LadeMandant(ServerParameter parameter)
        {
            // Filters the client records by `mans_mandant` equal to the caller's client. If
            // nothing matches, `First` throws.
            Mans result = _MansService.HoleAlleFuerFilter(parameter, _FilterkriterienFuer<Mans>(Filtertyp.ArtikelNummer, Operator.Gleich, m => m.mans_mandant, parameter.Mandant)).First();

            return result;
        }

        private void _WeiseArtikelnummernZu(ServerParameter parameter, IList<AuswahlArtikel> result)
        {
            // The zuweiser fills in article numbers on the entries of the given list itself;
            // nothing is returned.
            _ArtikelnummerZuweiser.SucheArtikelNummerZuEan(parameter, result);
        }

        /// <summary>
        /// Follows `InnerException` down to the last one and returns its message. For an outer "A"
        /// wrapping "B" wrapping "C", the result is "C".
        /// </summary>
        private string _FehlerMeldung(Exception ex)
        {
            Exception exception = ex;
            var         fehler  = exception.Message;

            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                fehler    = exception.Message;
            }

            return fehler;
        }

        /// <summary>
        /// Builds a list with exactly one criterion. `Tabellenfeld` is the member name taken from
        /// the expression, so `m =&gt; m.mans_mandant` gives "mans_mandant".
        /// </summary>
        private List<Filterkriterium> _FilterkriterienFuer<TAbbildung>(Filtertyp filtertyp, string @operator, Expression<Func<TAbbildung, object>> tabellenFeld, object wert)
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = filtertyp,
                    Operator = @operator,
                    Tabellenfeld = tabellenFeld.GetMemberInfo().Name,
                    Wert = wert
                }
            };
        }
    }
}
