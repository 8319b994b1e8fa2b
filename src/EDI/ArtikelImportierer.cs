/*
 * Imports one catalogue article into the article data. It either creates and saves a new article
 * with its order conditions, or attaches conditions and EAN sizes to an article that already
 * exists. A second entry point only adds EANs to a known article. Every private step works on the
 * shared fields _AktuellerArtikel and _Bestellkonditionen, and most of them report problems into
 * FehlerObjekt. The caller reads the results from Artikel, Bestellkonditionen and FehlerObjekt
 * after Importiere or ImportiereEanFuerVorhandenenArtikel returns. Because of this shared state,
 * one instance handles one import at a time, and values of a previous import can still be held
 * when the next call starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ElvoNex;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using ElvoNex.Resourcen;
using Implementationen.EDI.Edifact;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    /// <summary>
    ///     Importiert Artikel mit den Eigenschaften aus der KatalogArtikel-Klasse in E.Pro.
    /// </summary>
    public class ArtikelImportierer : IArtikelImportierer
    {
        /// <summary>
        /// Supplier GLN checked by _IstArtikelVonDalrivexMedia with exact, case-sensitive string
        /// equality; when it matches, Importiere hands out no order conditions.
        /// </summary>
        private const string _LieferantDalrivexMediaGln = "4057126000007";
        private readonly IArtikeldatenUmsetzer _ArtikeldatenUmsetzer;
        /// <summary>
        /// Not readonly, because _HoleArtikelFuer replaces it with a fresh instance from
        /// _ErstelleArtikeldatenService; later saves through _SpeichereArtikel then use that
        /// replacement rather than the injected one.
        /// </summary>
        private IArtikeldatenService _ArtikeldatenService;
        private readonly IAeanGroessenListeErsteller _AeanGroessenListeErsteller;
        private readonly IArtikeldatenStandardwerteService _ArtikeldatenStandardwerteImplementation;
        private readonly IBestellkonditionenImportierer _BestellkonditionenImportierer;
        private readonly IKatalogartikelAttributeImportierer _KatalogartikelAttributeImportierer;
        private readonly IArauService _ArauService;
        private readonly IKatalogartikelBildSpeicherer _KatalogartikelBildSpeicherer;
        private readonly Artikelimport.IArtikelSucher _ArtikelSucher;
        private readonly IAeanAktualisierer _AeanAktualisierer;
        private readonly ILiefService _LiefService;
        private readonly IOptiService _OptiService;
        private readonly IArtikelAmbmService _ArtikelAmbmService;
        private readonly IWinWaResourcenManager _ResourcenManager;
        private readonly IShopDatenService _ShopDatenService;
        private readonly IBarcodePruefer _BarcodePruefer;
        /// <summary>
        /// Built anew by _ErzeugeArtikelnummerVerwalter each time a new article needs a number; it
        /// has no value before the first such call.
        /// </summary>
        private IArtikelnummerVerwalter _ArtikelnummerVerwalter;
        /// <summary>
        /// Working article that every private step reads and mutates. It starts as the default
        /// article from ErzeugeArtikel and is swapped for the stored article whenever
        /// _HoleArtikelFuer finds one.
        /// </summary>
        private Artikel _AktuellerArtikel;
        /// <summary>
        /// Working order conditions created by _ErzeugeKonditionen. They are published through the
        /// Bestellkonditionen property only at the end of Importiere, and may be published as null.
        /// </summary>
        private Bestellkonditionen _Bestellkonditionen;

        /// <summary>
        ///     Hier steht der fertige Artikel drin.
        /// </summary>
        public Artikel Artikel { get; set; }

        /// <summary>
        ///     Hier stehen die importierten Bestellkonditionen.
        /// </summary>
        public Bestellkonditionen Bestellkonditionen { get; set; }

        /// <summary>
        ///     Hier finden sich etwaige Fehler.
        /// </summary>
        public FehlerObjekt FehlerObjekt { get; private set; }

        /// <summary>
        ///     Standardkonstruktor.
        /// </summary>
        public ArtikelImportierer()
            : this(
                new ArtikeldatenUmsetzer(),
                new ArtikeldatenImplementation(),
                new AeanGroessenListeErsteller(),
                new ArtikeldatenStandardwerteImplementation(),
                new KatalogartikelAttributeImportierer(),
                new KatalogartikelBildSpeicherer(),
                new ArauImplementation(),
                new BestellkonditionenImportierer(),
                new Artikelimport.ArtikelSucher(),
                new AeanAktualisierer(),
                new LiefImplementation(),
                new OptiImplementation(),
                new ArtikelAmbmService(),
                new WinWaResourcenManager(),
                new ShopDatenImplementation(),
                new BarcodePruefer())
        {
        }

        /// <summary>
        ///     Konstruktor fuer Testzwecke.
        /// </summary>
        /// <param name="artikeldatenUmsetzer"></param>
        /// <param name="artikeldatenService"></param>
        /// <param name="aeanGroessenListeErsteller"></param>
        /// <param name="artikeldatenStandardwerteImplementation"></param>
        /// <param name="katalogartikelAttributeImportierer"></param>
        /// <param name="katalogartikelBildSpeicherer"></param>
        /// <param name="arauService"></param>
        /// <param name="bestellkonditionenImportierer"></param>
        /// <param name="artikelSucher"></param>
        /// <param name="aeanAktualisierer"></param>
        /// <param name="liefService"></param>
        /// <param name="optiService"></param>
        /// <param name="artikelAmbmService"></param>
        /// <param name="resourcenManager"></param>
        /// <param name="shopDatenService"></param>
        /// <param name="barcodePruefer"></param>
        public ArtikelImportierer(IArtikeldatenUmsetzer artikeldatenUmsetzer,
            IArtikeldatenService artikeldatenService,
            IAeanGroessenListeErsteller aeanGroessenListeErsteller,
            IArtikeldatenStandardwerteService artikeldatenStandardwerteImplementation,
            IKatalogartikelAttributeImportierer katalogartikelAttributeImportierer,
            IKatalogartikelBildSpeicherer katalogartikelBildSpeicherer,
            IArauService arauService,
            IBestellkonditionenImportierer bestellkonditionenImportierer,
            Artikelimport.IArtikelSucher artikelSucher,
            IAeanAktualisierer aeanAktualisierer,
            ILiefService liefService,
            IOptiService optiService,
            IArtikelAmbmService artikelAmbmService,
            IWinWaResourcenManager resourcenManager,
            IShopDatenService shopDatenService,
            IBarcodePruefer barcodePruefer)
        {
            // Only stores the dependencies; no call is made on them here.
            _ArtikeldatenUmsetzer = artikeldatenUmsetzer;
            _ArtikeldatenService = artikeldatenService;
            _AeanGroessenListeErsteller = aeanGroessenListeErsteller;
            _ArtikeldatenStandardwerteImplementation = artikeldatenStandardwerteImplementation;
            _KatalogartikelAttributeImportierer = katalogartikelAttributeImportierer;
            _KatalogartikelBildSpeicherer = katalogartikelBildSpeicherer;
            _ArauService = arauService;
            _BestellkonditionenImportierer = bestellkonditionenImportierer;
            _ArtikelSucher = artikelSucher;
            _AeanAktualisierer = aeanAktualisierer;
            _LiefService = liefService;
            _OptiService = optiService;
            _ArtikelAmbmService = artikelAmbmService;
            _ResourcenManager = resourcenManager;
            _ShopDatenService = shopDatenService;
            _BarcodePruefer = barcodePruefer;

            // Created here so FehlerObjekt is never null before the first import; both public
            // import methods replace it with a fresh instance at their start.
            FehlerObjekt = new FehlerObjekt();
        }

        /// <summary>
        /// Internal, assignable factory, so code in the same assembly can replace the number
        /// manager built from the loaded Arau rows.
        /// </summary>
        internal Func<ObservableCollection<Arau>, IArtikelnummerVerwalter> _ErstelleArtikelnummerVerwalter = (arau) => new ArtikelnummerVerwalter(arau);

        /// <summary>
        /// Internal, assignable factory that _HoleArtikelFuer calls on every lookup to obtain the
        /// service used for loading and saving.
        /// </summary>
        internal Func<IArtikeldatenService> _ErstelleArtikeldatenService = () => new ArtikeldatenImplementation();

        /// <summary>
        /// Holt den aktuell importierten Artikel.
        /// </summary>
        /// <returns>Der importierte Artikel.</returns>
        public virtual Artikel HoleAktuellenArtikel()
        {
            // Returns the working article, which can differ from the Artikel property. Artikel is
            // assigned only at the end of the public import methods, while this value changes
            // after each successful lookup.
            return _AktuellerArtikel;
        }

        /// <summary>
        ///     Importiert eine Ean fuer einen bereits vorhandenen Artikel.
        /// </summary>
        /// <param name="serverParameter">Die Serverparameter.</param>
        /// <param name="katalogArtikel">Der zu importierende Artikel.</param>
        /// <param name="keyAgru">Der KeyAgru des vorhandenen Artikels.</param>
        /// <param name="keyAaus">Der KeyAaus des vorhandenen Artikels.</param>
        public void ImportiereEanFuerVorhandenenArtikel(ServerParameter serverParameter, KatalogArtikel katalogArtikel,
            int keyAgru, byte keyAaus)
        {
            // Errors from a previous call are discarded; the error checks further down see only
            // this call.
            FehlerObjekt = new FehlerObjekt();
            _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);

            // Runs first, so nothing is loaded or changed when any barcode already belongs to a
            // different article; the checker's errors are copied into this object's FehlerObjekt.
            if (_BarcodePruefer.PruefeObBarcodesBeiAndernArtikelVorhandenSind(serverParameter, katalogArtikel, keyAgru,
                keyAaus))
            {
                FehlerObjekt.AddRange(_BarcodePruefer.FehlerObjekt);
                return;
            }

            // A lookup that finds nothing is only logged inside _HoleArtikelFuer, so this return
            // leaves FehlerObjekt without an entry. If an article from an earlier call is still
            // held, its group percentage and marketplaces are copied onto the loaded one.
            if (!_HoleArtikelFuer(serverParameter, keyAgru, keyAaus))
            {
                return;
            }

            // Builds the EAN size list on the loaded article; an empty result puts an error into
            // FehlerObjekt and the check below stops before anything is saved.
            _ErmittleAeanGroessenListe(katalogArtikel, serverParameter);
            if (FehlerObjekt != null && FehlerObjekt.HatFehler())
            {
                return;
            }
            Artikel = _AktuellerArtikel;
            // The supplier key comes from the stored article's own agru_key_lief, not from any
            // order conditions, which this path never creates.
            var fehlerObjekt = _AeanAktualisierer.SpeichereOderAktualisiereAeanListe(serverParameter,
                katalogArtikel.FedasGg, _AktuellerArtikel, _AktuellerArtikel.Grunddaten.agru_key_lief);
            if (!fehlerObjekt.HatFehler())
            {
                return;
            }
            // Reached only when saving the EAN list failed; the details are logged and the errors
            // are merged into FehlerObjekt.
            _ErstelleAeanSpeicherFehler(serverParameter, katalogArtikel, fehlerObjekt,
                _AktuellerArtikel.Grunddaten.agru_key_lief);
        }


        /// <summary>
        ///     Importiert einen Artikel.
        /// </summary>
        /// <param name="serverParameter">Die Serverparameter.</param>
        /// <param name="katalogArtikel">Der zu importierende Artikel.</param>
        public void Importiere(ServerParameter serverParameter, KatalogArtikel katalogArtikel)
        {
            FehlerObjekt = new FehlerObjekt();

            _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);

            // Every import starts from a freshly built default article; the catalogue data is
            // mapped onto it next, and then the search decides whether it is kept or replaced by a
            // stored article.
            _AktuellerArtikel = _ArtikeldatenStandardwerteImplementation.ErzeugeArtikel(serverParameter);
            _SetzeArtikeldatenUm(serverParameter, katalogArtikel);
            _KatalogartikelAttributeImportierer.TrageAttributeEin(katalogArtikel, _AktuellerArtikel);

            // A catalogue article without sizes becomes an empty list instead of null.
            var katalogArtikelGroessen = _WandleKatalogArtikelGroessen(katalogArtikel.Groessen);

            // Also writes the found agru and aaus keys into the working article, so
            // _ErzeugeKonditionen on the next line must run after this call to pick up those keys.
            var artikelWurdeGefunden = _SucheArtikelUndSetzeArtikelKeys(serverParameter, katalogArtikelGroessen);

            _ErzeugeKonditionen();
            // Returns a supplier only when the fresh conditions have no supplier short name yet
            // and the lookup by KeyLief finds one; otherwise null, and the supplier-dependent
            // fields are left alone.
            var lieferant = _ErmittleLieferantenAnhandBestellkonditionen(serverParameter);

            if (artikelWurdeGefunden)
            {
                _ImportiereKonditionenFuerVorhandenenArtikel(serverParameter, katalogArtikel, lieferant);
            }
            else
            {
                _ImportiereNeuenArtikelMitKonditionen(serverParameter, katalogArtikel, lieferant);
            }

            // Assigned on both branches, including early returns inside them; the Warengruppe copy
            // in _UebernimmtKonditionFuer reads this property, so it has to be set first.
            Artikel = _AktuellerArtikel;
            _UebernimmtKonditionFuer(katalogArtikel.LieferantenGln);
        }

        private void _UbernimmShoptext(ServerParameter serverParameter)
        {
            if (string.IsNullOrEmpty(_AktuellerArtikel.ShopLangtext))
            {
                return;
            }

            try
            {
                // Shop long text record keyed to the current article, marked as new; the memo text
                // is passed through WandleHtmlSonderzeichenFuer before it is stored.
                var shag = new Shag
                {
                    shag_key_agru = _AktuellerArtikel.Grunddaten.agru_key_agru,
                    shag_key_aaus = _AktuellerArtikel.Ausfuehrung.aaus_key_aaus,
                    shag_memo = _AktuellerArtikel.ShopLangtext.WandleHtmlSonderzeichenFuer(),
                    Status = ElementStatus.Neu
                };

                var shopDaten = new ShopDaten { Artikel = shag };

                // Errors returned by the shop data service are merged, and
                // _ImportiereNeuenArtikelMitKonditionen stops on them before the catalogue image
                // is stored.
                FehlerObjekt.AddRange(_ShopDatenService.Speichere(serverParameter, shopDaten));
            }
            catch (Exception exception)
            {
                // A thrown exception is both logged and turned into an error message, so the
                // new-article import stops after this step instead of failing with the exception.
                LogSchreiber.SchreibeException(exception, serverParameter.UserId, "ArtikelImportierer");
                FehlerObjekt.Add(exception.Message);
            }
        }

        private Lief _ErmittleLieferantenAnhandBestellkonditionen(ServerParameter serverParameter)
        {
            // A supplier short name that is already filled means no lookup is needed, so null is
            // returned in that case too, not only when no conditions exist.
            if (_Bestellkonditionen == null || !string.IsNullOrEmpty(_Bestellkonditionen.Lieferant))
            {
                return null;
            }

            var liefList = _HoleLieferanten(serverParameter, _Bestellkonditionen.KeyLief);
            if (liefList == null || liefList.Any() == false)
            {
                // When no supplier matches, only a log entry is written and FehlerObjekt stays
                // unchanged; the import goes on without supplier fields.
                var msg = string.Format("Kein Lieferant für Bestellkonditionen beim Artikelimportierer. " +
                                        "_Bestellkonditionen.KeyLief {0}", _Bestellkonditionen.KeyLief);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, msg, serverParameter.UserId, "IPOS");
                return null;
            }

            // If the filter matches several suppliers, the first one returned is used.
            return liefList.First();
        }

        private List<Filterkriterium> _LiefFilterKriterium(int keyLief)
        {
            // One AND equality condition on lief_key_lief, for example keyLief 42 gives
            // lief_key_lief = 42.
            return new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.AND, Operator.Gleich, "lief_key_lief", keyLief)
            };
        }

        private List<IArtikelGroesse> _WandleKatalogArtikelGroessen(
            IEnumerable<KatalogArtikelGroesse> katalogArtikelGroessen)
        {
            // Cast throws InvalidCastException during ToList if an element does not implement
            // IArtikelGroesse.
            return katalogArtikelGroessen != null
                ? katalogArtikelGroessen.Cast<IArtikelGroesse>().ToList()
                : new List<IArtikelGroesse>();
        }

        private void _UebernimmtKonditionFuer(string lieferantenGln)
        {
            // Manual articles and articles from the GLN constant get no order conditions: the
            // public property is set to null. Example: GLN null or empty counts as no match, so
            // the Warengruppe branch runs unless the article is manual.
            if (_IstManuellerArtikel() || _IstArtikelVonDalrivexMedia(lieferantenGln))
            {
                _Bestellkonditionen = null;
            }
            else
            {
                _TrageWarengruppeInBestellkonditionenEin();
            }
            Bestellkonditionen = _Bestellkonditionen;
        }

        private void _TrageWarengruppeInBestellkonditionenEin()
        {
            // Reads the public Artikel, which Importiere sets just before; throws if no conditions
            // were created.
            _Bestellkonditionen.Warengruppe = Artikel.Grunddaten.agru_warengrp;
        }

        private bool _IstArtikelVonDalrivexMedia(string lieferantenGln)
        {
            return !string.IsNullOrEmpty(lieferantenGln) && lieferantenGln.Equals(_LieferantDalrivexMediaGln);
        }

        private bool _IstManuellerArtikel()
        {
            return _AktuellerArtikel.Grunddaten.agru_manueller_artikel;
        }

        private ObservableCollection<Lief> _HoleLieferanten(ServerParameter parameter, int keyLief)
        {
            return _LiefService.HoleAlleFuerFilter(parameter, _LiefFilterKriterium(keyLief));
        }

        private void _ImportiereKonditionenFuerVorhandenenArtikel(ServerParameter serverParameter,
            KatalogArtikel katalogArtikel, Lief lieferant)
        {
            // Looks up the stored article by the keys the search found. If it is missing, the
            // method stops here, and the conditions keep only the values from _ErzeugeKonditionen
            // with no imported prices.
            if (!_HoleArtikelFuer(serverParameter, _ArtikelSucher.KeyAgru, _ArtikelSucher.KeyAaus))
            {
                return;
            }

            // Only the supplier fields of the conditions are set here; unlike the new-article
            // path, the stored article's preferred supplier and EK handling are not changed.
            _SetzeFelderAnhandLieferantenFuerVorhandenenArtikel(lieferant);

            // An empty size list records an error, but this path carries on and still saves EANs
            // and conditions.
            _ErmittleAeanGroessenListe(katalogArtikel, serverParameter);
            // Uses the supplier key from the conditions; a save error is logged and recorded, but
            // the conditions are still imported afterwards.
            var fehlerObjekt = _AeanAktualisierer.SpeichereAeanListe(serverParameter, katalogArtikel.FedasGg,
                _AktuellerArtikel, _Bestellkonditionen.KeyLief);
            if (fehlerObjekt.HatFehler())
            {
                _ErstelleAeanSpeicherFehler(serverParameter, katalogArtikel, fehlerObjekt,
                    _Bestellkonditionen.KeyLief);
            }

            // Fluent chain that fills _Bestellkonditionen from the catalogue article, the server
            // parameters and the stored article.
            _BestellkonditionenImportierer
                .Setze(katalogArtikel)
                .Mit(serverParameter)
                .Fuer(_AktuellerArtikel)
                .In(_Bestellkonditionen);

            _SpeichereNeueEigenschaftenAusKatalogFuerVorhandeneArtikel(serverParameter);
        }

        private void _SpeichereNeueEigenschaftenAusKatalogFuerVorhandeneArtikel(ServerParameter serverParameter)
        {
            // Failures of this update are only logged, never added to FehlerObjekt, so they do not
            // mark the import as failed.
            var ambmFehler = _ArtikelAmbmService.AktualisiereAmbm(serverParameter, _AktuellerArtikel,
                _Bestellkonditionen);
            if (ambmFehler != null && ambmFehler.HatFehler())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, ambmFehler.ToString(), serverParameter.UserId,
                    "ArtikelImportierer");
            }
        }

        private void _ImportiereNeuenArtikelMitKonditionen(ServerParameter serverParameter,
            KatalogArtikel katalogArtikel, Lief lieferant)
        {
            // Each early return below leaves the article unsaved or only partly saved, with the
            // reason stored in FehlerObjekt.
            _ErmittleAeanGroessenListe(katalogArtikel, serverParameter);
            if (_EsIstEinFehlerAufgetreten())
            {
                return;
            }
            // Must run before the article is saved, because it copies prices, assortments and the
            // packaging units Vpe1 to Vpe6 from the imported conditions onto the article.
            _ImportiereBestellkonditionenUndSetzeArtikeldaten(serverParameter, katalogArtikel);
            _SetzeFelderAnhandLieferantenFuerNeuenArtikel(lieferant);

            // Errors from setting the minimum order quantity are collected but not checked until
            // after the article number is set.
            FehlerObjekt.AddRange(
                _ArtikelAmbmService.SetzeMindesbestellmenge(
                    _AktuellerArtikel.ArtikelMindestBestellMenge,
                    _Bestellkonditionen.KeyLief,
                    _Bestellkonditionen.Mindestbestellmenge));

            // Needs at least one Arau row; without one, an error is recorded and the check below
            // stops the import before the first save.
            _SetzeArtikelnummer(serverParameter);
            if (_EsIstEinFehlerAufgetreten())
            {
                return;
            }
            _SetzeStatusFuerEdiArtikel();
            // First save of the new article; the agru and aaus keys read further down are taken
            // from the article after this save.
            _SpeichereArtikel(serverParameter, _AktuellerArtikel);
            if (FehlerObjekt.HatFehler())
            {
                return;
            }

            _UbernimmShoptext(serverParameter);
            if (FehlerObjekt.HatFehler())
            {
                return;
            }
            // An image error is only logged and skips the second save; FehlerObjekt is not touched
            // in that case.
            var katalogBildSpeicherFehler = _KatalogartikelBildSpeicherer.SpeichereKatalogArtikelBildAus(serverParameter,
                katalogArtikel,
                _AktuellerArtikel);
            if (katalogBildSpeicherFehler.HatFehler())
            {
                var msg = string.Format("Fehler beim Speichern des Katalogbildes. {0}. Bildname {1}, agru_key_agru {2}, aaus_key_aaus {3}",
                    katalogBildSpeicherFehler, katalogArtikel.Bild.Name, _AktuellerArtikel.Grunddaten.agru_key_agru,
                    _AktuellerArtikel.Ausfuehrung.aaus_key_aaus);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, msg, serverParameter.UserId, "ArtikelImportierer");
            }
            else
            {
                // Second save, run only after the image was stored without error.
                _SpeichereArtikel(serverParameter, _AktuellerArtikel);
            }
            if (FehlerObjekt.HatFehler())
            {
                return;
            }
            // Reloads the saved article by its keys. Because a current article exists, its group
            // percentage and marketplaces are copied onto the loaded copy.
            _HoleArtikelFuer(serverParameter, _AktuellerArtikel.Grunddaten.agru_key_agru,
                _AktuellerArtikel.Ausfuehrung.aaus_key_aaus);

            // Rebuilds the EAN size list on the reloaded article; an empty result adds an error
            // after the article has already been saved.
            _ErmittleAeanGroessenListe(katalogArtikel, serverParameter);

            // The keys were captured as the search result when the conditions were created; here
            // they are replaced by the keys of the saved article.
            _Bestellkonditionen.KeyAgru = _AktuellerArtikel.Grunddaten.agru_key_agru;
            _Bestellkonditionen.KeyAaus = _AktuellerArtikel.Ausfuehrung.aaus_key_aaus;
        }

        private void _SetzeFelderAnhandLieferantenFuerNeuenArtikel(Lief lieferant)
        {
            if (lieferant == null)
            {
                return;
            }
            // Sets the supplier short name and minimum order value in the conditions and copies
            // that value to the article.
            _SetzeLieferantenfelderInBestellkonditionen(lieferant);

            // The article's preferred supplier and EK handling are overwritten only when the
            // supplier record has a value; otherwise the defaults stay.
            if (lieferant.lief_key_lief_bevorzugt.HasValue)
            {
                _AktuellerArtikel.Grunddaten.agru_key_lief_bevorzugt = lieferant.lief_key_lief_bevorzugt;
            }

            if (lieferant.lief_ek_abwicklung != null)
            {
                _AktuellerArtikel.Attribute.attr_ek_abwicklung = lieferant.lief_ek_abwicklung;
            }
        }

        private void _SetzeFelderAnhandLieferantenFuerVorhandenenArtikel(Lief lieferant)
        {
            if (lieferant == null)
            {
                return;
            }
            _SetzeLieferantenfelderInBestellkonditionen(lieferant);
        }

        private void _SetzeLieferantenfelderInBestellkonditionen(Lief lieferant)
        {
            _Bestellkonditionen.Lieferant = lieferant.lief_kurz;
            // A missing supplier minimum order value becomes 0, and both the conditions and the
            // article get the same number.
            _Bestellkonditionen.Mindestbestellwert = lieferant.lief_mbw ?? 0;
            _AktuellerArtikel.Mindestbestellwert = _Bestellkonditionen.Mindestbestellwert;
        }

        private void _SetzeStatusFuerEdiArtikel()
        {
            // Set just before the save, so only new articles created by this import carry the EDI
            // flag.
            _AktuellerArtikel.Grunddaten.agru_edi_artikel = true;
        }

        private bool _SucheArtikelUndSetzeArtikelKeys(ServerParameter serverParameter,
            List<IArtikelGroesse> katalogArtikelGroessen)
        {
            // The search runs against the wholesale supplier key if one is set, otherwise against
            // the plain supplier key.
            var keyLief = _ErmittleLieferanten();
            var ergebnis = _ArtikelSucher.SucheArtikel(serverParameter,
                katalogArtikelGroessen, keyLief);
            // The search keys are written unconditionally; when nothing is found, the article gets
            // whatever the searcher reports.
            _AktuellerArtikel.Ausfuehrung.aaus_key_aaus = _ArtikelSucher.KeyAaus;
            _AktuellerArtikel.Grunddaten.agru_key_agru = _ArtikelSucher.KeyAgru;
            return ergebnis;
        }

        private int _ErmittleLieferanten()
        {
            // A value of 0 means unset. Example: agru_key_lief_gh 0 and agru_key_lief 42 gives 42;
            // agru_key_lief_gh 7 gives 7.
            var keyLief = _AktuellerArtikel.Grunddaten.agru_key_lief_gh;
            if (keyLief == 0)
            {
                keyLief = _AktuellerArtikel.Grunddaten.agru_key_lief;
            }
            return keyLief;
        }

        private void _ErzeugeKonditionen()
        {
            var keyLief = _ErmittleLieferanten();
            // Fresh conditions built from the working article as it stands after the search, so
            // KeyAgru and KeyAaus are the found keys, or the searcher's values when nothing was
            // found.
            _Bestellkonditionen = new Bestellkonditionen
            {
                KeyLief = keyLief,
                NosFaehig = _AktuellerArtikel.Attribute.attr_nos_faehig,
                KeyAaus = _AktuellerArtikel.Ausfuehrung.aaus_key_aaus,
                KeyAgru = _AktuellerArtikel.Grunddaten.agru_key_agru,
                KatalogNummer = _AktuellerArtikel.Ausfuehrung.aaus_katalognr,
                KeyKond = _AktuellerArtikel.Attribute.attr_key_kond,
                KonditionsgruppenProzent = _AktuellerArtikel.KonditionsgruppenProzent
            };
        }

        private void _ImportiereBestellkonditionenUndSetzeArtikeldaten(ServerParameter serverParameter, KatalogArtikel katalogArtikel)
        {
            // Fills the conditions first; the copies below then move their prices, assortments and
            // packaging units onto the new article.
            _BestellkonditionenImportierer
                .Setze(katalogArtikel)
                .Mit(serverParameter)
                .Fuer(_AktuellerArtikel)
                .In(_Bestellkonditionen);

            _AktuellerArtikel.Artikelpreise = _Bestellkonditionen.Artikelpreise;
            _AktuellerArtikel.ArtikelSortimente = _Bestellkonditionen.Sortimente;

            _AktuellerArtikel.Grunddaten.agru_vpe1 = _Bestellkonditionen.Vpe1;
            _AktuellerArtikel.Grunddaten.agru_vpe2 = _Bestellkonditionen.Vpe2;
            _AktuellerArtikel.Grunddaten.agru_vpe3 = _Bestellkonditionen.Vpe3;
            _AktuellerArtikel.Grunddaten.agru_vpe4 = _Bestellkonditionen.Vpe4;
            _AktuellerArtikel.Grunddaten.agru_vpe5 = _Bestellkonditionen.Vpe5;
            _AktuellerArtikel.Grunddaten.agru_vpe6 = _Bestellkonditionen.Vpe6;
        }

        private bool _HoleArtikelFuer(ServerParameter serverParameter, int agruKeyAgru, byte aausKeyAaus)
        {
            // The service field is replaced on every lookup, so later saves go through the
            // instance created here.
            _ArtikeldatenService = _ErstelleArtikeldatenService();
            var keyAgruFilter = new Filterkriterium
            {
                Wert = agruKeyAgru,
                Tabellenfeld = "agru_key_agru",
                Filtertyp = Filtertyp.AND,
                Operator = Operator.Gleich
            };
            var keyAausFilter = new Filterkriterium
            {
                Wert = aausKeyAaus,
                Tabellenfeld = "aaus_key_aaus",
                Filtertyp = Filtertyp.AND,
                Operator = Operator.Gleich
            };
            var filterkriterien = new List<Filterkriterium>();
            // Both conditions are combined with AND, so exactly one agru and aaus key pair is
            // looked up.
            filterkriterien.AddRange(new List<Filterkriterium>
            {
                keyAgruFilter,
                keyAausFilter
            });
            var artikelList = _ArtikeldatenService.HoleAlleFuerFilter(serverParameter, filterkriterien);
            // A null or empty result is only logged, and the caller receives false.
            if (artikelList == null || artikelList.Count == 0)
            {
                var msg = string.Format("Kein Artikel für Filter. agru_key_agru {0}, aaus_key_aaus {1}", agruKeyAgru,
                    aausKeyAaus);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, msg, serverParameter.UserId, "ArtikelImportierer");
                return false;
            }

            // With no current article, the loaded one is taken as it is; otherwise some values are
            // carried over from the working article.
            if (_AktuellerArtikel != null)
            {
                // The condition key is carried over only when supplier and manufacturer match.
                // Example: same agru_key_lief and agru_key_herst but different attr_key_kond gives
                // the imported key, and the attributes are marked as edited so they are saved.
                if (artikelList[0].Grunddaten.agru_key_lief == _AktuellerArtikel.Grunddaten.agru_key_lief &&
                    artikelList[0].Grunddaten.agru_key_herst == _AktuellerArtikel.Grunddaten.agru_key_herst)
                {
                    if (artikelList[0].Attribute.attr_key_kond != _AktuellerArtikel.Attribute.attr_key_kond)
                    {
                        artikelList[0].Attribute.attr_key_kond = _AktuellerArtikel.Attribute.attr_key_kond;
                        artikelList[0].Attribute.Status = ElementStatus.Editiert;
                    }
                }
                // Group percentage and marketplaces are taken from the working article whether or
                // not supplier and manufacturer match.
                artikelList[0].KonditionsgruppenProzent = _AktuellerArtikel.KonditionsgruppenProzent;
                artikelList[0].Marktplaetze = _AktuellerArtikel.Marktplaetze;
            }
            // Only the first match is used, and it becomes the new working article.
            _AktuellerArtikel = artikelList[0];
            return true;
        }

        private bool _EsIstEinFehlerAufgetreten()
        {
            return FehlerObjekt.HatFehler();
        }

        private void _SetzeArtikeldatenUm(ServerParameter serverParameter, KatalogArtikel katalogArtikel)
        {
            // The mapper writes directly into the working article, so it must be handed over
            // before SetzeDatenUmFuer runs.
            _ArtikeldatenUmsetzer.Artikel = _AktuellerArtikel;
            _ArtikeldatenUmsetzer.SetzeDatenUmFuer(serverParameter, katalogArtikel);
        }

        private void _ErmittleAeanGroessenListe(KatalogArtikel katalogArtikel, ServerParameter serverParameter)
        {
            // Overwrites any earlier size list on the working article; callers choose whether an
            // empty result stops them.
            _AktuellerArtikel.AeanGroessenListe = _AeanGroessenListeErsteller.ErstelleAeanGroessenListe(
                katalogArtikel,
                _AktuellerArtikel);
            if (!_EsKonntenKeineEanGroessenErmitteltWerden()) return;
            var msg = string.Format("{0} agru_key_herst {1}, agru_key_agru {2}, aaus_key_aaus {3}",
                _ResourcenManager["Es_konnten_keine_EAN_Groessenpositionen_ermittelt_werden"],
                _AktuellerArtikel.Grunddaten.agru_key_herst, _AktuellerArtikel.Grunddaten.agru_key_agru,
                _AktuellerArtikel.Ausfuehrung.aaus_key_aaus);
            LogSchreiber.SchreibeLogEintrag(LogLevel.Error, msg, serverParameter.UserId, "ArtikelImportierer");
            // The log entry gets the manufacturer and article keys, while FehlerObjekt gets only
            // the translated message.
            FehlerObjekt.Add(_ResourcenManager["Es_konnten_keine_EAN_Groessenpositionen_ermittelt_werden"]);
        }

        private bool _EsKonntenKeineEanGroessenErmitteltWerden()
        {
            return _AktuellerArtikel.AeanGroessenListe == null || _AktuellerArtikel.AeanGroessenListe.Count == 0;
        }


        private void _SetzeArtikelnummer(ServerParameter serverParameter)
        {
            // The manager is built even when no Arau row was found, but the error check below
            // prevents it from being used in that case.
            _ErzeugeArtikelnummerVerwalter(serverParameter);
            if (_EsIstEinFehlerAufgetreten())
            {
                return;
            }
            // Reads the boolean option with key 516, defaulting to false, and passes it as the
            // third argument to SetzeArtikelnummerIn.
            var soll = _OptiService.HoleBoolWertMitDefault(serverParameter, 516, false);
            _ArtikelnummerVerwalter.SetzeArtikelnummerIn(serverParameter, _AktuellerArtikel, soll);
        }

        private void _ErzeugeArtikelnummerVerwalter(ServerParameter serverParameter)
        {
            // Loads the Arau rows selected by _ErstelleFilterkriterienFuerArau.
            var arau = _ArauService.HoleAlleFuerFilter(serverParameter,
                _ErstelleFilterkriterienFuerArau());
            if (_EsKonntenKeinArtikelnummeraufbauErmitteltWerden(arau))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error,
                    _ResourcenManager["Es_konnte_kein_Artikelnummeraufbau_ermittelt_werden"],
                    serverParameter.UserId, "ArtikelImportierer");
                FehlerObjekt.Add(_ResourcenManager["Es_konnte_kein_Artikelnummeraufbau_ermittelt_werden"]);
            }
            // The factory is called with the loaded rows even when the list is empty.
            _ArtikelnummerVerwalter = _ErstelleArtikelnummerVerwalter(arau);
        }

        private bool _EsKonntenKeinArtikelnummeraufbauErmitteltWerden(ObservableCollection<Arau> arau)
        {
            return arau.Count == 0;
        }

        protected virtual void _SpeichereArtikel(ServerParameter serverParameter, Artikel aktuellerArtikel)
        {
            // A null result counts as success and leaves the article flag and FehlerObjekt
            // unchanged.
            var fehler = _ArtikeldatenService.Speichere(serverParameter, aktuellerArtikel);
            if (fehler == null)
            {
                return;
            }
            // The flag receives the error state of this save; errors are then merged into
            // FehlerObjekt.
            aktuellerArtikel.ArtikelnummerHatSichGeaendert = fehler.HatFehler();
            if (fehler.HatFehler())
            {
                FehlerObjekt.AddRange(fehler);
            }
        }

        private List<Filterkriterium> _ErstelleFilterkriterienFuerArau()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    // Selects the Arau rows whose arau_key_gebe equals 1; the operator is given as
                    // the literal "=" here, not as Operator.Gleich.
                    Filtertyp = Filtertyp.AND,
                    Operator = "=",
                    Tabellenfeld = "arau_key_gebe",
                    Wert = 1
                }
            };
        }

        private void _ErstelleAeanSpeicherFehler(ServerParameter serverParameter, KatalogArtikel katalogArtikel,
            FehlerObjekt fehlerObjekt, int keyLief)
        {
            // The log message combines the returned errors with the article keys, FedasGg and
            // supplier key, so the failing article can be identified.
            var msg = string.Format("Fehler beim Speichern der Aeanliste. {0}. agru_key_agru {1}, aaus_key_aaus {2}, FedasGg {3}, KeyLief {4}",
                fehlerObjekt, _AktuellerArtikel.Grunddaten.agru_key_agru,
                _AktuellerArtikel.Ausfuehrung.aaus_key_aaus, katalogArtikel.FedasGg, keyLief);
            LogSchreiber.SchreibeLogEintrag(LogLevel.Error, msg, serverParameter.UserId, "ArtikelImportierer");
            FehlerObjekt.AddRange(fehlerObjekt);
        }
    }
}
