/*
 * Finds the stored article and size keys for a set of article sizes by their EANs, for a supplier
 * given by GLN or by key. The EANs, run through EntferneFuehrendeNullen, form one OR filter on the
 * cleaned EAN column. The lookup runs once, the EAN remover is called for the supplier and the
 * first hit's keys, and the lookup runs again. All rows of the second lookup must belong to one
 * KeyAgru. The first row's keys then become KeyAgru and KeyAaus.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using System;
using System.Data;
using System.Linq;

namespace Implementationen.EDI.Artikelimport
{
    public class ArtikelSucher : IArtikelSucher
    {
        #region Konstanten

        /// <summary>
        /// Column compared against every EAN of the sizes.
        /// </summary>
        const string _TabellenfeldEan = "aean_ean13_bereinigt";

        #endregion

        #region Felder

        readonly ILiefService _LiefService;

        readonly IAeanService _AeanService;

        readonly IEanLoescher _EanLoescher;

        #endregion

        #region öffentliche Properties

        public int KeyAgru { get; private set; }

        public byte KeyAaus { get; private set; }

        #endregion

        #region Konstruktoren

        public ArtikelSucher()
            : this(
                new LiefImplementation(),
                new AeanImplementation(),
                new EanLoescher())
        {
        }

        public ArtikelSucher(
            ILiefService liefService,
            IAeanService aeanService,
            IEanLoescher eanLoescher)
        {
            _LiefService = liefService;
            _AeanService = aeanService;
            _EanLoescher = eanLoescher;
        }

        #endregion

        #region öffentliche Methoden

        /// <summary>
        /// Uses the first supplier returned for the GLN and returns false when none is found.
        /// </summary>
        public bool SucheArtikel(
            ServerParameter serverParameter,
            System.Collections.Generic.List<IArtikelGroesse> artikelGroessen,
            string gln)
        {
            var lief = _LiefService.HoleFuerIln(serverParameter, gln).FirstOrDefault();
            if (lief == null)
                return false;

            return _SucheArtikel(serverParameter, artikelGroessen, lief.lief_key_lief);
        }

        public bool SucheArtikel(ServerParameter serverParameter,
                                 System.Collections.Generic.List<IArtikelGroesse> artikelGroessen,
                                 int keyLief)
        {
            return _SucheArtikel(serverParameter, artikelGroessen, keyLief);
        }

        #endregion

        #region private Methoden

        bool _SucheArtikel(ServerParameter serverParameter,
                           System.Collections.Generic.IEnumerable<IArtikelGroesse> artikelGroessen,
                           int keyLief)
        {
            // A search that finds nothing must not leave the keys of the previous article.
            KeyAgru = 0;
            KeyAaus = 0;
            // Built once and used for both lookups, so the second lookup searches the same EANs
            // after the removal.
            var filterKriterien = _ErstelleFilterkriterienAus(artikelGroessen);
            var ergebnis = _AeanService.HoleAlleFuerFilter(serverParameter, filterKriterien);
            if (ergebnis != null && ergebnis.Count > 0)
            {
                // The removal is driven only by the first row of the first lookup, together with
                // the supplier key passed in.
                _EanLoescher.LoescheEanFuer(serverParameter, keyLief, ergebnis[0].aean_key_agru, ergebnis[0].aean_key_aaus);
            }
            // Queried again so the result reflects whatever the removal changed; only this second
            // result is checked and used.
            ergebnis = _AeanService.HoleAlleFuerFilter(serverParameter, filterKriterien);


            if (ergebnis == null || ergebnis.Count <= 0)
                return false;

            // Hits that span several articles throw instead of returning false.
            _PruefeAufDoppelteEans(ergebnis);

            return _UebernimmArtikelKeys(ergebnis);
        }

        /// <summary>
        /// Rows with aean_key_agru 10, 10 and 12 give two distinct keys and a message listing "10,
        /// 12". Rows 10 and 10 with different aean_key_aaus pass, and the first row's size key is
        /// taken later.
        /// </summary>
        void _PruefeAufDoppelteEans(System.Collections.Generic.IList<Aean> ergebnis)
        {
            var anzahlUnterschiedlicherKeys =
                ergebnis
                    .Select(x => x.aean_key_agru)
                    .Distinct()
                    .Count();
            if (anzahlUnterschiedlicherKeys <= 1)
                return;

            var distinctArtikelKeys = ergebnis
                .Select(x => x.aean_key_agru)
                .Distinct();

            throw new DataException($"Zu den EANs gibt es {distinctArtikelKeys.Count()} "
                + $"unterschiedliche Artikel mit den KeyAgru Werten: {string.Join(", ", distinctArtikelKeys)}");
        }

        /// <summary>
        /// Each size yields one Oder criterion with Operator.Gleich, and all of them are nested in
        /// the FilterListe of a single outer Oder criterion. Two sizes therefore give one outer
        /// criterion holding two inner ones.
        /// </summary>
        static System.Collections.Generic.List<Filterkriterium> _ErstelleFilterkriterienAus(
            System.Collections.Generic.IEnumerable<IArtikelGroesse> artikelGroessen)
        {
            var filterListe =
                artikelGroessen.Select(
                                       groesse =>
                                       new Filterkriterium
                                       {
                                           Wert = groesse.Ean.EntferneFuehrendeNullen(),
                                           Tabellenfeld = _TabellenfeldEan,
                                           Filtertyp = Filtertyp.Oder,
                                           Operator = Operator.Gleich
                                       })
                               .ToList();

            var filterKriterien = new System.Collections.Generic.List<Filterkriterium>
                                  {
                                      new Filterkriterium
                                      {
                                          FilterListe = filterListe,
                                          Filtertyp = Filtertyp.Oder
                                      }
                                  };

            return filterKriterien;
        }

        /// <summary>
        /// Called only with a non-empty list; the first row decides both keys and the result is
        /// always true.
        /// </summary>
        bool _UebernimmArtikelKeys(System.Collections.Generic.IList<Aean> ergebnis)
        {
            KeyAgru = ergebnis[0].aean_key_agru;
            KeyAaus = ergebnis[0].aean_key_aaus;
            return true;
        }

        #endregion
    }
}
