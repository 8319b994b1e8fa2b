/*
 * Converts a catalog article from the EDI import into the Artikel held in the public property,
 * which the caller must set beforehand because every step writes into it or reads from it.
 * SetzeDatenUmFuer checks its two arguments, keeps them in fields and runs a fixed sequence. First
 * supplier data is copied into Artikel. Supplier settings, Grunddaten keys and an article number
 * manager are then handed to the shared UmsetzungseigenschaftsErmittler. Order number and model
 * may be swapped, and finally each property is converted. Earlier steps configure the ermittler
 * that later steps query, so reordering them changes what each step sees.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI.Artikelimport;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;

namespace Implementationen.EDI
{
    /// <summary>
    /// Keeps the current call's inputs in private fields that each SetzeDatenUmFuer call
    /// overwrites, so the fields always hold the values of the last call.
    /// </summary>
    public class ArtikeldatenUmsetzer : IArtikeldatenUmsetzer
    {
        #region Felder

        readonly IAnbieterdatenUmsetzer _AnbieterdatenUmsetzer;

        readonly IUmsetzungseigenschaftsErmittler _UmsetzungseigenschaftsErmittler;

        readonly IEigenschaftsUmsetzer _EigenschaftsUmsetzer;

        readonly IArauService _ArauService;

        readonly ILieferanteneinstellungenErsteller _LieferanteneinstellungenErsteller;

        #endregion

        #region private Felder

        /// <summary>
        /// Holds the caller's own catalog article, so the swap step changes Model and the order
        /// numbers on the caller's object as well.
        /// </summary>
        KatalogArtikel _KatalogArtikel;

        ServerParameter _ServerParameter;

        /// <summary>
        /// Built anew on every call from the records the Arau service returns for the filter below.
        /// </summary>
        IArtikelnummerVerwalter _ArtikelnummerVerwalter;

        #endregion

        #region öffentliche Properties

        /// <summary>
        /// Target of the conversion; nothing in this class creates it, so it must be assigned
        /// before SetzeDatenUmFuer runs.
        /// </summary>
        public Artikel Artikel { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Wires in the default implementation of every collaborator.
        /// </summary>
        public ArtikeldatenUmsetzer()
            : this(
                new AnbieterdatenUmsetzer(),
                new UmsetzungseigenschaftsErmittler(),
                new EigenschaftsUmsetzer(),
                new ArauImplementation(),
                new LieferanteneinstellungenErsteller())
        {
        }

        /// <summary>
        /// Factory for the article number manager; as an internal mutable field it can be replaced
        /// within the assembly to supply a different IArtikelnummerVerwalter for the loaded
        /// collection.
        /// </summary>
        internal Func<ObservableCollection<Arau>, IArtikelnummerVerwalter> _ErstelleArtikelnummerVerwalter =
            arau => new ArtikelnummerVerwalter(arau);

        public ArtikeldatenUmsetzer(IAnbieterdatenUmsetzer anbieterdatenUmsetzer,
                                    IUmsetzungseigenschaftsErmittler umsetzungseigenschaftsErmittler,
                                    IEigenschaftsUmsetzer eigenschaftsUmsetzer,
                                    IArauService arauService,
                                    ILieferanteneinstellungenErsteller lieferanteneinstellungenErsteller)
        {
            _AnbieterdatenUmsetzer = anbieterdatenUmsetzer;
            _UmsetzungseigenschaftsErmittler = umsetzungseigenschaftsErmittler;
            _EigenschaftsUmsetzer = eigenschaftsUmsetzer;
            _ArauService = arauService;
            _LieferanteneinstellungenErsteller = lieferanteneinstellungenErsteller;
        }

        #endregion

        #region öffentliche Methoden

        /// <summary>
        /// A null argument throws ArgumentNullException before any field is assigned, so a failed
        /// check leaves the previous call's fields untouched.
        /// </summary>
        public void SetzeDatenUmFuer(ServerParameter serverParameter,
                                     KatalogArtikel katalogArtikel)
        {
            _PruefeParameter(serverParameter, katalogArtikel);

            _ServerParameter = serverParameter;
            _KatalogArtikel = katalogArtikel;

            // Runs before the swap, so the supplier data is taken from the unswapped catalog
            // values.
            _SetzeAnbieterdatenUm();
            // Reads Artikel after the supplier data has been written into it, so it has to follow
            // the previous step.
            _ErzeugeLieferanteneinstellungen();
            _ErzeugeArtikelnummerVerwalter();

            // Comes after the ermittler has received its settings and keys and before the property
            // conversion, so Modell and the order numbers are converted from the swapped values.
            _TauscheBestellNrUndModellUm();

            _SetzeArtikeldatenUm();
        }

        #endregion

        #region private Methoden

        /// <summary>
        /// Swaps only when the manufacturer settings returned by the ermittler have
        /// lein_bestnr_modell_tausch set.
        /// </summary>
        void _TauscheBestellNrUndModellUm()
        {
            var lieferanteneinstellungen = _UmsetzungseigenschaftsErmittler.ErmittleEinstellungenFuerHersteller();
            if (!lieferanteneinstellungen.lein_bestnr_modell_tausch)
                return;
            
            _VerTauscheBestellNrUndModell();
        }

        /// <summary>
        /// The manufacturer order number trades places with the model when it has a value,
        /// otherwise the supplier one does, even if that is empty too; with HerstellerBestellNr ""
        /// and LieferantenBestellNr "L7", Model "M" becomes "L7" and LieferantenBestellNr becomes
        /// "M".
        /// </summary>
        void _VerTauscheBestellNrUndModell()
        {
            if (string.IsNullOrEmpty(_KatalogArtikel.HerstellerBestellNr))
            {
                _TauscheLieferantenBestellNrUndModellUm();
                return;
            }

            _TauscheHesrtellerBestellNrUndModellUm();
        }

        void _TauscheHesrtellerBestellNrUndModellUm()
        {
            var model = _KatalogArtikel.Model;
            _KatalogArtikel.Model = _KatalogArtikel.HerstellerBestellNr;
            _KatalogArtikel.HerstellerBestellNr = model;
        }

        void _TauscheLieferantenBestellNrUndModellUm()
        {
            var model = _KatalogArtikel.Model;
            _KatalogArtikel.Model = _KatalogArtikel.LieferantenBestellNr;
            _KatalogArtikel.LieferantenBestellNr = model;
        }

        /// <summary>
        /// The converter gets the server parameter before the fluent Setze(...).In(...) call copies
        /// the catalog article into Artikel.
        /// </summary>
        void _SetzeAnbieterdatenUm()
        {
            _AnbieterdatenUmsetzer.ServerParameter = _ServerParameter;
            _AnbieterdatenUmsetzer.Setze(_KatalogArtikel).In(Artikel);
        }

        /// <summary>
        /// Builds the supplier settings from the server parameter and the already filled Artikel
        /// and passes them, with the supplier and manufacturer keys from Grunddaten, to the
        /// ermittler.
        /// </summary>
        void _ErzeugeLieferanteneinstellungen()
        {
            _UmsetzungseigenschaftsErmittler.Lieferanteneinstellungen =
                _LieferanteneinstellungenErsteller.ErzeugeLieferanteneinstellungen(_ServerParameter, Artikel);
            _UmsetzungseigenschaftsErmittler.KeyLief = Artikel.Grunddaten.agru_key_lief_gh;
            _UmsetzungseigenschaftsErmittler.KeyHerst = Artikel.Grunddaten.agru_key_herst;
        }

        /// <summary>
        /// Loads the records matching the arau_key_gebe filter and turns them into a manager
        /// through the replaceable factory. The manager is given to the ermittler so that the
        /// ermittler holds it before any property is converted.
        /// </summary>
        void _ErzeugeArtikelnummerVerwalter()
        {
            var arauSchluesselUndErmittlungsmethoden = _ArauService.HoleAlleFuerFilter(_ServerParameter, _ErstelleFilterkriterienFuerArau());
            _ArtikelnummerVerwalter = _ErstelleArtikelnummerVerwalter(arauSchluesselUndErmittlungsmethoden);

            _UmsetzungseigenschaftsErmittler.ArtikelnummerVerwalter = _ArtikelnummerVerwalter;
        }

        static void _PruefeParameter(ServerParameter serverParameter, KatalogArtikel katalogArtikel)
        {
            if (serverParameter == null)
                throw new ArgumentNullException(nameof(serverParameter));

            if (katalogArtikel == null)
                throw new ArgumentNullException(nameof(katalogArtikel));
        }

        /// <summary>
        /// Gives the property converter its server parameter and target first, then converts the
        /// properties one call chain at a time in the order written; where a chain starts with
        /// Setze, those parameters are passed before the SetzeUm of the same chain.
        /// </summary>
        void _SetzeArtikeldatenUm()
        {
            _EigenschaftsUmsetzer.ServerParameter = _ServerParameter;
            _EigenschaftsUmsetzer.Artikel = Artikel;
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Artikelnummer));
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.ArtikelnummerGeber))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Artikelbezeichnung));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.AdditiveBezeichnung));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Bezeichnung1));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Bezeichnung2));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Bezeichnung3));
            // Bezeichnung3, converted on its own just above, is passed again ahead of
            // Bezeichnung4.
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.Bezeichnung3))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Bezeichnung4));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Zusatz1));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Zusatz2));
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.Zusatz4))
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.Hersteller))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.EekKlassenbezeichnung));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Farbbezeichnung));
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.Grundzusatz))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.MaterialBezeichnung));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Modell));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.UmsetzungHerstArtnr));
            // UmsetzungHerstArtnr is likewise converted first and then passed again ahead of
            // Liefbestnr.
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.UmsetzungHerstArtnr))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Liefbestnr));
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.UmsetzungFedas))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.UmsetzungWg));
            _EigenschaftsUmsetzer
                .Setze(_SetzeParameterFuer(Artikeleigenschaft.Saisonjahr))
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Jahreszeitenkenz));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Katalog));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Preiseinheit));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Mehrwertsteuer));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.VerkaufspreisBrutto));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.BasisVerkaufspreis));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.AufschlagsprozentEk));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Ean));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.ListenpreisBrutto));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.EndverbraucherpreisBrutto));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.KurzEk));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.EinkaufspreisNetto));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.EsuVorgeschlagenerVerkaufspreis));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Hausnummer));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.SStattEk));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Gewicht));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Volumen));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.LetzterEinkauf));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.EndeWiederbeschaffung));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.Beginn));
            _EigenschaftsUmsetzer
                .SetzeUm(_SetzeParameterFuer(Artikeleigenschaft.UmsetzungFedasGg));
        }

        /// <summary>
        /// Determines one property's parameters fresh on each call and binds them to the current
        /// catalog article, so any values changed by the swap are the ones used.
        /// </summary>
        Umsetzungseigenschaft _SetzeParameterFuer(Artikeleigenschaft eigenschaft)
        {
            return _UmsetzungseigenschaftsErmittler
                .ErmittleParameterFuer(eigenschaft)
                .Aus(_KatalogArtikel);
        }

        /// <summary>
        /// Returns a single AND criterion, arau_key_gebe = 1, as the only restriction on the
        /// records loaded.
        /// </summary>
        List<Filterkriterium> _ErstelleFilterkriterienFuerArau()
        {
            var filterKriterien = new List<Filterkriterium>
                                  {
                                      new Filterkriterium
                                      {
                                          Filtertyp = Filtertyp.Und,
                                          Operator = "=",
                                          Tabellenfeld = "arau_key_gebe",
                                          Wert = 1
                                      }
                                  };

            return filterKriterien;
        }

        #endregion
    }
}
