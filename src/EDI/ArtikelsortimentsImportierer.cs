/*
 * Turns the fixed assortments of a catalog article into assortment heads and positions on a
 * Bestellkonditionen object. It does so through the fluent sequence
 * Setze(katalogArtikel).Fuer(artikel).In(bestellkonditionen), keeping state in fields between
 * these calls. In throws InvalidDataException when the conditions or the article are missing. It
 * stops quietly when there are no fixed assortments. Otherwise it appends one new assortment per
 * fixed assortment, numbered from 1, each with one new position per catalog position. Position
 * references come from the article's EAN size list.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class ArtikelsortimentsImportierer : IArtikelsortimentsImportierer
    {
        #region Felder

        /// <summary>
        /// Kept from the last Setze call with a non-null catalog article; a null argument leaves
        /// the earlier list in place.
        /// </summary>
        IList<KatalogFestsortiment> _KatalogFestsortimente;

        Bestellkonditionen _Bestellkonditionen;

        Artikel _AktuellerArtikel;

        #endregion

        #region öffentliche Methoden

        public IArtikelsortimentsImportierer Setze(KatalogArtikel katalogArtikel)
        {
            if (katalogArtikel != null)
                _KatalogFestsortimente = katalogArtikel.Sortimente;

            return this;
        }

        public IArtikelsortimentsImportierer Fuer(Artikel aktuellerArtikel)
        {
            _AktuellerArtikel = aktuellerArtikel;
            return this;
        }

        /// <summary>
        /// Checks run in the order conditions, article, assortment list, so a missing conditions
        /// object or article throws even when there is nothing to import.
        /// </summary>
        public void In(Bestellkonditionen bestellkonditionen)
        {
            _Bestellkonditionen = bestellkonditionen;
            if (!_PruefeDatenVordemImpotieren())
                return;

            _ErstelleArtikelsortimente();
            _UebernehmeSortimenteAusDemKatalogArtikel();
        }

        #endregion

        #region private Methoden

        /// <summary>
        /// An existing list is kept, so new assortments are appended after any already present.
        /// </summary>
        void _ErstelleArtikelsortimente()
        {
            if (_Bestellkonditionen.Sortimente == null)
                _Bestellkonditionen.Sortimente = new List<ArtikelSortiment>();
        }

        bool _PruefeDatenVordemImpotieren()
        {
            _PruefeBestellkonditionen();
            _PruefeArtikel();

            return _PruefeFestsortimentsliste();
        }

        bool _PruefeFestsortimentsliste()
        {
            return _KatalogFestsortimente != null && _KatalogFestsortimente.Count > 0;
        }

        void _PruefeBestellkonditionen()
        {
            if (_Bestellkonditionen == null)
                throw new InvalidDataException("Bestellkonditionen");
        }

        void _PruefeArtikel()
        {
            if (_AktuellerArtikel == null)
                throw new InvalidDataException("AktuellerArtikel");
        }

        /// <summary>
        /// The running number is the index plus one: three fixed assortments become assortments 1,
        /// 2 and 3, and every position of the second gets afsg_sortiment 2. Each assortment is
        /// added only after its positions are filled. A failing EAN lookup therefore leaves earlier
        /// assortments in the list but not the current one.
        /// </summary>
        void _UebernehmeSortimenteAusDemKatalogArtikel()
        {
            for (var i = 0; i < _KatalogFestsortimente.Count; i++)
            {
                var lfdNummer = i + 1;
                var artikelSortiment = _ErzeugeNeuArtikelsortiment();
                _EintrageDatenInArtikelsortimentKopf(lfdNummer, artikelSortiment, _KatalogFestsortimente[i]);
                _EintrageDatenInArtikelsortimentPositionen(lfdNummer,
                                                           artikelSortiment,
                                                           _KatalogFestsortimente[i].Positionen);

                _Bestellkonditionen.Sortimente.Add(artikelSortiment);
            }
        }

        void _EintrageDatenInArtikelsortimentPositionen(
            int lfdNummer,
            ArtikelSortiment artikelSortiment,
            IEnumerable<KatalogFestsortimentPosition> positionen)
        {
            foreach (var festsortimentPosition in positionen)
            {
                var artikelsortimentPosition = _ErzeugeNeuArtikelsortimentPosition();
                // The head's afsk_eannr, filled just before by the head step, is passed only to
                // build the error message.
                _EintrageDatenInArtikelsortimentPosition(lfdNummer,
                                                         artikelsortimentPosition,
                                                         festsortimentPosition,
                                                         artikelSortiment.Kopf.afsk_eannr);
                artikelSortiment.Positionen.Add(artikelsortimentPosition);
            }
        }

        void _EintrageDatenInArtikelsortimentPosition(
            int lfdNummer,
            Afsg afsg,
            KatalogFestsortimentPosition festsortimentPosition,
            string sortimentsEan)
        {
            // Article and size keys come from the conditions object, not from the article.
            afsg.afsg_key_agru = _Bestellkonditionen.KeyAgru;
            afsg.afsg_key_aaus = _Bestellkonditionen.KeyAaus;
            afsg.afsg_pos_ref = _ErmittlePosRef(festsortimentPosition, sortimentsEan);
            afsg.afsg_sortiment = (short)lfdNummer;
            afsg.afsg_menge = festsortimentPosition.Menge;
            afsg.afsg_ek_brutto = festsortimentPosition.ReduzierterEk;
        }

        /// <summary>
        /// Both EANs go through EntferneFuehrendeNullen before comparing, and the first matching
        /// size supplies the reference; no match throws InvalidDataException naming the position
        /// and assortment EANs.
        /// </summary>
        byte _ErmittlePosRef(KatalogFestsortimentPosition festsortimentPosition, string sortimentsEan)
        {
            var sortimentsArtikelGroesse =
                 _AktuellerArtikel.AeanGroessenListe.FirstOrDefault(x =>
                     x.aean_ean13.EntferneFuehrendeNullen() == festsortimentPosition.Ean.EntferneFuehrendeNullen());
            if (sortimentsArtikelGroesse == null)
                throw new InvalidDataException(_ErstellenEanFehlermeldung(festsortimentPosition, sortimentsEan));

            return sortimentsArtikelGroesse.aean_pos_ref;
        }

        string _ErstellenEanFehlermeldung(KatalogFestsortimentPosition festsortimentPosition, string sortimentsEan)
        {
            return
                $"PosRef für Ean {festsortimentPosition.Ean} aus Festsortiment für Artikel {_Bestellkonditionen.KeyAgru}/{_Bestellkonditionen.KeyAaus} nicht gefunden! " +
                $"SortimentsEan: {sortimentsEan}";
        }

        Afsg _ErzeugeNeuArtikelsortimentPosition()
        {
            return new Afsg { Status = ElementStatus.Neu };
        }

        /// <summary>
        /// SortimentsID goes into afsk_bez and the catalog EAN into afsk_eannr, which the positions
        /// later use in their error message.
        /// </summary>
        void _EintrageDatenInArtikelsortimentKopf(int lfdNummer,
                                                  ArtikelSortiment artikelSortiment,
                                                  KatalogFestsortiment katalogfFestsortiment)
        {
            artikelSortiment.Kopf.afsk_key_agru = _Bestellkonditionen.KeyAgru;
            artikelSortiment.Kopf.afsk_key_aaus = _Bestellkonditionen.KeyAaus;
            artikelSortiment.Kopf.afsk_sortiment = (short)lfdNummer;
            artikelSortiment.Kopf.afsk_bez = katalogfFestsortiment.SortimentsID;
            artikelSortiment.Kopf.afsk_menge = katalogfFestsortiment.Menge;
            artikelSortiment.Kopf.afsk_eannr = katalogfFestsortiment.Ean;
        }

        /// <summary>
        /// New assortments and positions are both marked ElementStatus.Neu.
        /// </summary>
        ArtikelSortiment _ErzeugeNeuArtikelsortiment()
        {
            return new ArtikelSortiment { Status = ElementStatus.Neu };
        }

        #endregion
    }
}
