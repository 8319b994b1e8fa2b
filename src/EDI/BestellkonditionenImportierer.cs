/*
 * Imports a catalogue article's order conditions into a Bestellkonditionen object through three
 * collaborators. The caller first fixes the context with Setze (catalogue article), Mit (server
 * parameters) and Fuer (target article), each returning the same instance so the calls chain, and
 * In then works from these fields. In runs the property conversion, then the assortment import,
 * then the price import, handing each the same Bestellkonditionen object. The fields persist
 * between calls, so a reused instance keeps the previous context until it is replaced.
 */
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;
using ElvoNex.Tools;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class BestellkonditionenImportierer : IBestellkonditionenImportierer
    {
        #region Konstanten

        #endregion

        #region interne Variablen
        private readonly IUmsetzer<Bestellkonditionen> _BestellKonditionenUmsetzer;
        private readonly IUmsetzungseigenschaftsErmittler _UmsetzungseigenschaftsErmittler;
        private readonly IArtikelsortimentsImportierer _ArtikelsortimentsImportierer;
        private readonly IPreisImportierer _PreisImportierer;
        private ServerParameter _ServerParameter;
        private Artikel _AktuellerArtikel;
        #endregion

        #region Properties
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        protected Bestellkonditionen _Bestellkonditionen;
        private KatalogArtikel _KatalogArtikel;

        #endregion

        #region Methoden

        /// <summary>
        /// Parameterless constructor that wires the default converter, property finder, assortment
        /// importer and price importer; the second constructor takes substitutes for all four.
        /// </summary>
        public BestellkonditionenImportierer()
            : this(new UmsetzerBestellkonditionen(), new UmsetzungseigenschaftsErmittler(),
            new ArtikelsortimentsImportierer(), new PreisImportierer())
        {
        }

        public BestellkonditionenImportierer(IUmsetzer<Bestellkonditionen> bestellKonditionenUmsetzer,
            IUmsetzungseigenschaftsErmittler umsetzungseigenschaftsErmittler, IArtikelsortimentsImportierer artikelsortimentsImportierer,
            IPreisImportierer preisImportierer)
        {
            _BestellKonditionenUmsetzer = bestellKonditionenUmsetzer;
            _UmsetzungseigenschaftsErmittler = umsetzungseigenschaftsErmittler;
            _ArtikelsortimentsImportierer = artikelsortimentsImportierer;
            _PreisImportierer = preisImportierer;
        }

        /// <summary>
        /// Setze, Mit and Fuer only store their argument and return this; none checks it, so a
        /// skipped call leaves the field null or holding the previous value when In runs.
        /// </summary>
        public virtual IBestellkonditionenImportierer Setze(KatalogArtikel katalogArtikel)
        {
            _KatalogArtikel = katalogArtikel;

            return this;
        }

        public virtual IBestellkonditionenImportierer Mit(ServerParameter serverParameter)
        {
            _ServerParameter = serverParameter;

            return this;
        }

        public virtual IBestellkonditionenImportierer Fuer(Artikel artikel)
        {
            _AktuellerArtikel = artikel;

            return this;
        }

        public virtual void In(Bestellkonditionen bestellkonditionen)
        {
            _Bestellkonditionen = bestellkonditionen;
            // Conversion comes first, so the order-condition properties are written into
            // _Bestellkonditionen before the object is handed to the assortment and price
            // importers.
            _SetzeEigenschaftenUm();
            _ArtikelsortimentsImportierer.Setze(_KatalogArtikel).Fuer(_AktuellerArtikel).In(_Bestellkonditionen);
            // Prices are imported only when a target article was set via Fuer; the assortment
            // import above runs even when it is null.
            if (_AktuellerArtikel != null)
                _PreisImportierer.Setze(_KatalogArtikel.Preise).Mit(_ServerParameter).Fuer(_AktuellerArtikel).In(_Bestellkonditionen);
        }

        /// <summary>
        /// Resolves the conversion parameters for one article property from the stored catalogue
        /// article.
        /// </summary>
        private Umsetzungseigenschaft _ErstelleEigenschaft(Artikeleigenschaft artikeleigenschaft)
        {
            var umsetzungseigenschaft = _UmsetzungseigenschaftsErmittler.ErmittleParameterFuer(artikeleigenschaft).Aus(_KatalogArtikel);

            return umsetzungseigenschaft;
        }

        private void _SetzeEigenschaftenUm()
        {
            // Registers one parameter set per order-relevant property, in this fixed order, on the
            // converter and then applies them to _Bestellkonditionen via In. The converter is the
            // same readonly instance for every call of In.
            _BestellKonditionenUmsetzer
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Eigenanlieferung))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.AvisErforderlich))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.EtikettenErforderlich))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Parentieante))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Bündelante))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Evo))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Dunnage))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Erlebnisbox))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe1))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe2))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe3))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe4))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe5))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Vpe6))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.Mindestbestellmenge))
                .Setze(_ErstelleEigenschaft(Artikeleigenschaft.LetzteBestellungVon))
                .In(_Bestellkonditionen);
        }

        #endregion
    }
}
