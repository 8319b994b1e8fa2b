/*
 * Finds EDI articles that have no picture, asks a web service for pictures in batches of 50 EANs,
 * stores each picture against its article data, copies the picture name into the matching variant
 * records and saves them. It returns a summary listing the imported articles, the failure count
 * and the errors. Importiere is the only entry point. Every step passes its results through
 * instance fields, so the private methods depend on running in the order that Importiere and
 * _SpeichereBilder call them. An exception in one batch is logged and recorded as an error, and
 * the remaining batches still run.
 */
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using Implementationen.EDI.WebKatalog;
using Implementationen.WebService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen.EDI.Artikelimport
{
    public class ArtikelbilderImportierer : IArtikelbilderImportierer
    {
        /// <summary>
        /// Batch size for the picture requests. For example, 120 articles are sent as batches of
        /// 50, 50 and 20.
        /// </summary>
        private const int _AnzahlBilderJeAbruf = 50;

        private readonly IArtikeldatenService _ArtikeldatenService;
        private readonly IAausService _AausService;
        private readonly IAeanService _AeanService;
        private readonly IArtikelbilderLader _ArtikelbilderLader;
        private readonly IKatalogartikelBildSpeicherer _BildSpeicherer;

        /// <summary>
        /// Per-run state. Only the result info is reset by _Initialisiere; the picture, article and
        /// variant lists are overwritten for each batch.
        /// </summary>
        private ServerParameter _Parameter;
        private IList<Aean> _ListeDerArtikelOhneBild;
        private IList<Artikel> _ArtikeldatenListe;
        private IList<Aaus> _Ausfuehrungen;
        private IList<WebServiceBild> _WebServiceBilder;
        private BilderListenDowloadInfo _BilderListenDowloadInfo;

        /// <summary>
        /// Wires in the concrete services; the second constructor lets callers supply their own.
        /// </summary>
        public ArtikelbilderImportierer()
            : this(new ArtikeldatenImplementation(), new AausImplementation(), new AeanImplementation(), new ArtikelbilderLader(), new KatalogartikelBildSpeicherer()) { }

        public ArtikelbilderImportierer(IArtikeldatenService artikeldatenService, IAausService aausService, IAeanService aeanService, IArtikelbilderLader artikelbilderLader, IKatalogartikelBildSpeicherer bildSpeicherer)
        {
            _ArtikeldatenService = artikeldatenService;
            _AausService = aausService;
            _AeanService = aeanService;
            _ArtikelbilderLader = artikelbilderLader;
            _BildSpeicherer = bildSpeicherer;
        }

        public BilderListenDowloadInfo Importiere(ServerParameter parameter)
        {
            // The result object is created before the early return, so a run with no candidates
            // still returns an empty list and an empty error object.
            _Initialisiere(parameter);
            _HoleArtikelOhneBilder();
            if (!_ListeDerArtikelOhneBild.Any())
            {
                return _BilderListenDowloadInfo;
            }
            _ImportiereBilder();
            return _BilderListenDowloadInfo;
        }

        private void _Initialisiere(ServerParameter parameter)
        {
            _Parameter = parameter;
            _BilderListenDowloadInfo = new BilderListenDowloadInfo { Liste = new List<ListenArtikel>(), Fehler = new FehlerObjekt() };
        }

        private void _HoleArtikelOhneBilder()
        {
            _ListeDerArtikelOhneBild = _AeanService.HoleEdiArtikelOhneBilder(_Parameter);
        }

        private void _ImportiereBilder()
        {
            // Each article is grouped by its index divided by the batch size. Indexes 0 to 49 fall
            // into group 0 and indexes 50 to 99 into group 1.
            var artikelMengen = _ListeDerArtikelOhneBild.Select((p, index) => new { p, index })
               .GroupBy(a => a.index / _AnzahlBilderJeAbruf)
               .Select(grp => grp.Select(g => g.p).ToList())
               .ToList();

            foreach (var artikel in artikelMengen)
            {
                _ImportiereBilderFuer(artikel);
            }

            // Failures are the candidates without a list entry. This covers articles the service
            // had no picture for and every article in a failed batch. For example, 120 candidates
            // and 100 entries give 20.
            _BilderListenDowloadInfo.AnzahlFehlschlaege = _ListeDerArtikelOhneBild.Count - _BilderListenDowloadInfo.Liste.Count;
        }

        private void _ImportiereBilderFuer(IList<Aean> artikelListe)
        {
            try
            {
                _ImportiereFuer(artikelListe);
            }
            catch (Exception ex)
            {
                // Logs with an empty user id when no parameter is set.
                LogSchreiber.SchreibeException(ex, _Parameter == null ? string.Empty : _Parameter.UserId, "IPOS");
                // The error names every EAN of the batch, not just the one that failed. Pictures
                // stored earlier in the same batch stay stored.
                _BilderListenDowloadInfo.Fehler.AddRange(new FehlerObjekt(string.Join(",", artikelListe.Select(x => x.aean_ean13.EntferneFuehrendeNullen())), null, FehlerNummer.FehlerBeimSpeichern));
            }
        }


        private void _ImportiereFuer(IList<Aean> artikelListe)
        {
            _HoleBilderFuer(artikelListe);
            if (!_WebServiceBilder.Any())
            {
                // Nothing is loaded or saved for a batch with no pictures.
                return;
            }
            _SpeichereBilder(artikelListe);
        }

        private void _HoleBilderFuer(IEnumerable<Aean> artikelListe)
        {
            // EANs go through EntferneFuehrendeNullen here and in every later comparison, so the
            // request and the matching use the same form.
            var eanListe = artikelListe.Select(aean => aean.aean_ean13.EntferneFuehrendeNullen()).ToList();
            _WebServiceBilder = _ArtikelbilderLader.HoleArtikelbilder(_Parameter, eanListe);
            // Removes pictures that WebServiceBildVergleich treats as equal before any matching is
            // done.
            _WebServiceBilder = _WebServiceBilder.Distinct(new WebServiceBildVergleich()).ToList();
        }




        private void _SpeichereBilder(IEnumerable<Aean> artikelListe)
        {
            // Only articles with a returned picture go on, so all later lookups work on matched
            // articles.
            var artikel = _ErstelleListeDerAtikelMitBild(artikelListe);
            _ErmittleArtikeldatenUndAusfuerungenFuer(artikel);
            _SpeichereDieArtikelbilderFuer(artikel);
            _SpeichereDieAusfuehrungen();
        }

        private IList<Aean> _ErstelleListeDerAtikelMitBild(IEnumerable<Aean> aeanListe)
        {
            return aeanListe.Where(_IstBildVorhanden).ToList();
        }

        private bool _IstBildVorhanden(Aean aean)
        {
            return _WebServiceBilder.Any(a => a.Ean.EntferneFuehrendeNullen().Equals(aean.aean_ean13.EntferneFuehrendeNullen()));
        }
        private void _ErmittleArtikeldatenUndAusfuerungenFuer(IList<Aean> artikel)
        {
            // Loads all article data and all variants for the batch in one query each. Both use a
            // SelectIn on the comma-joined article keys.
            _ArtikeldatenListe = _ArtikeldatenService.HoleAlleFuerFilter(_Parameter, _ErstelleFilterFuer("agru_key_agru", artikel)).ToList();
            _Ausfuehrungen = _AausService.HoleAlleFuerFilter(_Parameter, _ErstelleFilterFuer("aaus_key_agru", artikel)).ToList();
        }

        private List<Filterkriterium> _ErstelleFilterFuer(string felfName, IEnumerable<Aean> artikel)
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.UND,
                    Operator = Operator.SelectIn,
                    Tabellenfeld = felfName,
                    Wert = string.Join(",", artikel.Select(x => x.aean_key_agru))
                }
            };
        }

        private void _SpeichereDieArtikelbilderFuer(IEnumerable<Aean> artikel)
        {
            foreach (var aean in artikel)
            {
                var artikelDaten = _ArtikeldatenListe.FirstOrDefault(a => a.Grunddaten.agru_key_agru == aean.aean_key_agru);
                // Takes the first picture whose normalised EAN equals the article's.
                var webserviceBild = _WebServiceBilder.FirstOrDefault(b => b.Ean.EntferneFuehrendeNullen() == aean.aean_ean13.EntferneFuehrendeNullen());

                if (webserviceBild != null)
                {
                    // The full picture is stored, while the result list gets the small one when
                    // there is one.
                    _BildSpeicherer.SpeichereArtikelBildAus(_Parameter, webserviceBild.Bild, artikelDaten);
                    _TrageDatenInBilderlistenDownloadInfoEin(artikelDaten, _ErmittleArtikelBild(webserviceBild));
                }
                // Copies the picture name from the article data's variant into the loaded variant
                // record that is saved later.
                _TrageDerBildnameInDieAusfuehrungEin(aean, artikelDaten);
            }
        }

        private byte[] _ErmittleArtikelBild(WebServiceBild webserviceBild)
        {
            // Uses BildKlein only when it is non-null and non-empty, otherwise falls back to Bild.
            if (webserviceBild.BildKlein != null && webserviceBild.BildKlein.Length > 0)
            {
                return webserviceBild.BildKlein;
            }
            return webserviceBild.Bild;
        }

        private void _TrageDerBildnameInDieAusfuehrungEin(Aean aean, Artikel artikelDaten)
        {
            // A variant matches only when both the article key and the variant key agree.
            var ausfuehrung = _Ausfuehrungen.FirstOrDefault(a => a.aaus_key_agru == aean.aean_key_agru && a.aaus_key_aaus == aean.aean_key_aaus);
            if (ausfuehrung != null)
            {
                ausfuehrung.aaus_bild_name = artikelDaten.Ausfuehrung.aaus_bild_name;
                // Stamps the edit time along with the new picture name.
                ausfuehrung.aaus_editdat = DatumsBereitsteller.Jetzt();
            }
        }

        private void _TrageDatenInBilderlistenDownloadInfoEin(Artikeldaten artikel, byte[] bild)
        {
            // Casts to Artikel to reach Grunddaten and Ausfuehrung. Ean and Bestellkonditionen are
            // left null in the entry.
            var artikelGrunddaten = ((Artikel)artikel).Grunddaten;
            _BilderListenDowloadInfo.Liste.Add(new ListenArtikel
            {
                ArtikelKey = artikelGrunddaten.agru_key_agru,
                Artikelnummer = artikelGrunddaten.agru_anr,
                Bild = bild,
                Modell = artikelGrunddaten.agru_libez,
                HerstellerKurzBez = artikel.Weitere.lief_herst_kurz,
                BestellNrHersteller = ((Artikel)artikel).Ausfuehrung.aaus_lianr,
                Ean = null,
                Bestellkonditionen = null
            });
        }

        private void _SpeichereDieAusfuehrungen()
        {
            // Every variant loaded for the batch is marked Bearbeitet, not only those that got a
            // picture name, so all of them are passed to AktualisiereBildnamen.
            _Ausfuehrungen.ToList().ForEach(a => a.Status = ElementStatus.Bearbeitet);

            _AausService.AktualisiereBildnamen(_Parameter, _Ausfuehrungen);
        }
    }
}
