/*
 * Builds supplier catalogue search parameters for one article variant, given by an article key and
 * a variant key. ErstelleAus first loads the non-deleted article. It then loads the article's
 * non-deleted supplier through agru_key_lief, then the variant's barcodes, and
 * _ErstelleSuchParameter combines them. A missing record or any exception yields null, so callers
 * read null as "no parameters".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen.EDI
{
    public class ArtikelListenSuchParameterErsteller : IArtikelListenSuchParameterErsteller
    {
        private readonly IArtikelService _ArtikelService;
        private readonly ILiefService _LieferantenService;
        private readonly IAeanService _AeanService;

        /// <summary>
        /// Uses the default service implementations; the other constructor lets callers supply
        /// their own services.
        /// </summary>
        public ArtikelListenSuchParameterErsteller()
            : this(new ArtikelImplementation(), new LiefImplementation(), new AeanImplementation())
        {
        }

        public ArtikelListenSuchParameterErsteller(IArtikelService artikelService, ILiefService lieferantenService, IAeanService aeanService)
        {
            _ArtikelService = artikelService;
            _LieferantenService = lieferantenService;
            _AeanService = aeanService;
        }

        /// <summary>
        /// The lookup order is fixed because the supplier key comes from the loaded article.
        /// Exceptions are logged for the user of serverparameter and turned into null.
        /// </summary>
        public ArtikelListenSuchParameter ErstelleAus(ServerParameter serverparameter, int keyAgru, byte keyAaus)
        {
            try
            {
                Artikel artikel = _HoleArtikel(serverparameter, keyAgru, keyAaus);
                if (artikel == null)
                {
                    return null;
                }

                Lief lieferant = _HoleLieferant(serverparameter, artikel.Grunddaten.agru_key_lief);
                if (lieferant == null)
                {
                    return null;
                }
                IList<Aean> barcodes = _HoleBarcodes(serverparameter, keyAgru, keyAaus);

                // Without barcodes, the article keeps the AeanGroessenListe it was loaded with,
                // and _ErstelleSuchParameter decides on that list.
                if (barcodes != null)
                {
                    artikel.AeanGroessenListe = barcodes;
                }
                return _ErstelleSuchParameter(lieferant, artikel);
            }
            catch (Exception e)
            {
                LogSchreiber.SchreibeException(e, serverparameter.UserId, "IPOS");
                return null;
            }
        }

        /// <summary>
        /// Sets either Eanliste or BestNr, never both. Example: supplier key 7 and barcodes with
        /// aean_key_lief 7, 7, null and 3 give an Eanliste of the two supplier-7 EANs. If there is
        /// no 7 among them, BestNr gets aaus_lianr instead.
        /// </summary>
        private ArtikelListenSuchParameter _ErstelleSuchParameter(Lief lieferant, Artikel artikel)
        {
            ArtikelListenSuchParameter suchParameter = new ArtikelListenSuchParameter
            {
                LiefHerstGln = lieferant.lief_ilnummer,
            };
            if (!_HatDerArtikelLieferantenEans(artikel))
            {
                suchParameter.BestNr = artikel.Ausfuehrung.aaus_lianr;
            }
            else
            {
                suchParameter.Eanliste = _ErmittelLieferantenEan(artikel).ToArray();
            }

            return suchParameter;
        }

        /// <summary>
        /// Returns null instead of an empty list, which ErstelleAus uses to leave the article's
        /// barcode list untouched.
        /// </summary>
        private IList<Aean> _HoleBarcodes(ServerParameter serverparameter, int keyAgru, byte keyAaus)
        {
            IList<Filterkriterium> barcodeFilter = _ErstelleBarcodeFilter(keyAgru, keyAaus);
            var barcodes = _AeanService.HoleAlleFuerFilter(serverparameter, barcodeFilter);

            if (barcodes == null || !barcodes.Any())
            {
                return null;
            }

            return barcodes.ToList();
        }

        /// <summary>
        /// Only the first match is used; the filter leaves out articles that have a deletion date.
        /// </summary>
        private Artikel _HoleArtikel(ServerParameter serverparameter, int keyAgru, byte keyAaus)
        {
            var artikelFilter = _ErstelleArtikelFilter(keyAgru, keyAaus);
            var artikel = _ArtikelService.HoleAlleFuerFilter(serverparameter, artikelFilter);

            if (artikel == null || !artikel.Any())
            {
                return null;
            }

            return artikel.First();
        }

        private Lief _HoleLieferant(ServerParameter serverparameter, int keylief)
        {
            List<Filterkriterium> lieferantenFilter = _ErstelleLieferantenFilter(keylief);
            var lief = _LieferantenService.HoleAlleFuerFilter(serverparameter, lieferantenFilter);

            if (lief == null || !lief.Any())
            {
                return null;
            }

            return lief.First();
        }

        private List<Filterkriterium> _ErstelleArtikelFilter(int keyAgru, byte keyAaus)
        {
            var artikelFilter = Filterkriterium.FilterkriterienFuer(Filtertyp.Tabelle, Operator.Gleich, "agru_key_agru", keyAgru);

            artikelFilter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Tabelle, Operator.Gleich, "aaus_key_aaus", keyAaus));
            artikelFilter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Tabelle, Operator.IstNull, "agru_deldat", null));

            return artikelFilter;
        }

        private List<Filterkriterium> _ErstelleLieferantenFilter(int keyLief)
        {
            var lieferantenFilter = Filterkriterium.FilterkriterienFuer(Filtertyp.Tabelle, Operator.Gleich, "lief_key_lief", keyLief);

            lieferantenFilter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Tabelle, Operator.IstNull, "lief_deldat", null));

            return lieferantenFilter;
        }

        /// <summary>
        /// Unlike the article and supplier filters, this one has no deletion-date criterion.
        /// </summary>
        private IList<Filterkriterium> _ErstelleBarcodeFilter(int keyAgru, byte keyAaus)
        {
            var barcodeFilter = Filterkriterium.FilterkriterienFuer(Filtertyp.Tabelle, Operator.Gleich, "aean_key_agru", keyAgru);

            barcodeFilter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Tabelle, Operator.Gleich, "aean_key_aaus", keyAaus));

            return barcodeFilter;
        }

        private bool _HatDerArtikelLieferantenEans(Artikel artikel)
        {
            if (artikel.AeanGroessenListe == null || !artikel.AeanGroessenListe.Any())
            {
                return false;
            }

            IEnumerable<string> lieferantenEans = _ErmittelLieferantenEan(artikel);
            return lieferantenEans != null && lieferantenEans.Any();
        }

        /// <summary>
        /// Deferred query that is evaluated anew at each enumeration: once in
        /// _HatDerArtikelLieferantenEans and again in ToArray. Barcodes without a supplier key
        /// never match.
        /// </summary>
        private IEnumerable<string> _ErmittelLieferantenEan(Artikel artikel)
        {
            return
                from x in artikel.AeanGroessenListe
                where x.aean_key_lief == artikel.Grunddaten.agru_key_lief && x.aean_key_lief != null
                select x.aean_ean13_bereinigt;
        }
    }
}
