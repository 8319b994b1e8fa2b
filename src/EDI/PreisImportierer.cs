/*
 * Imports catalog prices into an article's order conditions through a fluent call chain. Setze,
 * Mit and Fuer only store catalog prices, server parameters and the article on the Vorbereiter and
 * return the same instance. In must come last: it sets the supplier key, lets the Vorbereiter
 * prepare its data, lets the Durchfuehrer compute each price position, and puts the resulting
 * ArtikelPreise into the given Bestellkonditionen. Vorbereiter and Durchfuehrer must use the same
 * Vorbereiter instance, so that execution reads what preparation produced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI.Artikelimport;

namespace Implementationen.EDI
{
    public class PreisImportierer : IPreisImportierer
    {
        private readonly IPreisImportiererVorbereiter _Vorbereiter;
        private readonly IPreisImportiererDurchfuehrer _Durchfuehrer;
        private readonly IRabattErmittler _EkRabattBerechner;
        private readonly IBestellkonditionenAktualisierer _BestellkonditionenAktualisierer;
        private readonly KalkulationSucher _KalkulationSucher;

        /// <summary>
        /// These properties read through to the Vorbereiter on every access, so they reflect its
        /// current state rather than a snapshot.
        /// </summary>
        protected Lein _LieferantenEinstellung { get { return _Vorbereiter.LieferantenEinstellung; } }
        protected Artikelpreise _ArtikelPreise { get { return _Vorbereiter.ArtikelPreise; } }
        protected int _KleinsterMuenzwert { get { return _Vorbereiter.KleinsterMuenzwert; } }
        protected Rundungsart _Rundungsart { get { return _Vorbereiter.Rundungsart; } }
        protected decimal _Rabatte { get { return _Vorbereiter.Rabatte; } }
        protected string _HausWaehrung { get { return _Vorbereiter.HausWaehrung; } }
        protected IList<VkKalkulation> _Kalkulationen { get { return _Vorbereiter.Kalkulationen; } }
        protected ServerParameter _ServerParameter { get { return _Vorbereiter.ServerParameter; } }
        protected IList<KatalogArtikelPreis> _KatalogPreise { get { return _Vorbereiter.KatalogPreise; } }
        protected IPreisPositionsBerechnerErzeuger _PreisPositionsBerechnerErzeuger { get { return _Vorbereiter.PreisPositionsBerechnerErzeuger; } }
        protected IPreisPositionsBerechner _PreisPositionsBerechner { get { return _Vorbereiter.PreisPositionsBerechner; } }
        protected ObservableCollection<Kurs> _KursList { get { return _Vorbereiter.KursList; } }

        public PreisImportierer()
        {
            _Vorbereiter = new PreisImportiererVorbereiter();
            _EkRabattBerechner = new RabattErmittler();
            _KalkulationSucher = new KalkulationSucher();
            // The executor receives the same Vorbereiter, discount calculator and search object
            // created here, so preparation and execution share state.
            _Durchfuehrer = new PreisImportiererDurchfuehrer(_Vorbereiter, _EkRabattBerechner, _KalkulationSucher);
            _BestellkonditionenAktualisierer = new BestellkonditionenAktualisierer();
        }

        public PreisImportierer(IPreisImportiererVorbereiter preisImportiererVorbereiter, IPreisImportiererDurchfuehrer preisImportiererDurchfuehrer, IRabattErmittler ekRabattBerechner, IBestellkonditionenAktualisierer bestellkonditionenAktualisierer)
        {
            _Vorbereiter = preisImportiererVorbereiter;
            _Durchfuehrer = preisImportiererDurchfuehrer;
            // Rebinds the injected executor to the injected Vorbereiter, so that an executor built
            // around another Vorbereiter still reads this import's data.
            _Durchfuehrer.Vorbereiter = _Vorbereiter;
            _EkRabattBerechner = ekRabattBerechner;
            _BestellkonditionenAktualisierer = bestellkonditionenAktualisierer;
        }

          /// <summary>
          /// In this constructor the order-condition updater is handed to the Vorbereiter and not
          /// stored in this class's field.
          /// </summary>
          public PreisImportierer(IKatalogPreisWandler katalogPreisWandler, ILieferantenRabattErmittlerService lieferantenRabattErmittler, IKalkulationsErmittler kalkulationsErmittler, IErmittlerHauswaehrung ermittlerHauswaehrung, KursImplementation kursImplementation, IKalkulationsBerechnerErmittler kalkulationsBerechnerErmittler, IOptiMapper optiMapper, IWaerMapper waerMapper, ILeinMapper leinMapper, ILieferanteneinstellungenErsteller lieferanteneinstellungenErsteller, IBestellkonditionenAktualisierer bestellkonditionenAktualisierer, IKatalogArtikelPreisAktualisierer katalogArtikelPreisAktualisierer, IAkepService akepImplementation, ILieferantenKonditionenErmittler lieferantenKonditionenErmittler)
        {
            _Vorbereiter = new PreisImportiererVorbereiter(katalogPreisWandler, lieferantenRabattErmittler, kalkulationsErmittler, ermittlerHauswaehrung, kursImplementation, kalkulationsBerechnerErmittler, optiMapper, waerMapper, leinMapper, lieferanteneinstellungenErsteller, bestellkonditionenAktualisierer, katalogArtikelPreisAktualisierer, akepImplementation, lieferantenKonditionenErmittler);
            _EkRabattBerechner = new RabattErmittler();
            _KalkulationSucher = new KalkulationSucher();
            _Durchfuehrer = new PreisImportiererDurchfuehrer(_Vorbereiter, _EkRabattBerechner, _KalkulationSucher);
        }

        /// <summary>
        /// Each setter replaces the value on the Vorbereiter, so a second call before In overwrites
        /// the first.
        /// </summary>
        public IPreisImportierer Setze(IList<KatalogArtikelPreis> katalogPreise)
        {
            _Vorbereiter.KatalogPreise = katalogPreise;
            return this;
        }

        public IPreisImportierer Mit(ServerParameter serverParameter)
        {
            _Vorbereiter.ServerParameter = serverParameter;
            return this;
        }

        public IPreisImportierer Fuer(Artikel artikel)
        {
            _Vorbereiter.Artikel = artikel;
            return this;
        }

        public void In(Bestellkonditionen bestellkonditionen)
        {
            // The supplier key is stored before preparation runs; preparation and execution repeat
            // on every call of In.
            _Vorbereiter.KeyLief = bestellkonditionen.KeyLief;
            _Vorbereiter.BereiteImportVor();
            _Durchfuehrer.FuehreImportDurch();
            // Hands the prepared and computed ArtikelPreise to the conditions as the import's
            // result.
            bestellkonditionen.Artikelpreise = _Vorbereiter.ArtikelPreise;
        }
    }
}
