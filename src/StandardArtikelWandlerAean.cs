/*
 * Adds EAN records for an import article's sizes to an article. Import sizes whose EAN the article
 * already has are skipped. The rest are matched by size or original size against the grid of the
 * article's size group, which is read in internal-position order. A match yields a new EAN record
 * with that size's position reference. An unmatched size is an error for a new article; for other
 * articles it is created in the grid through the size updater and used if that gives it a position
 * reference. Errors are collected in the returned object, while invalid parameters throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class StandardArtikelWandlerAean : IStandardArtikelWandler
    {
        private readonly IGrpsService _GrpsService;
        private readonly IGrpsAktualisierer _GrpsAktualisierer;

        private ServerParameter _ServerParameter;
        private FehlerObjekt _Fehler;
        private IList<Grps> _Groessen;
        private IList<Grps> _FehlendeGroessen;
        private Artikel _Artikel;
        private ImportArtikel _ImportArtikel;
        /// <summary>
        /// Import sizes that still need a record; rebuilt on every call together with
        /// _FehlendeGroessen.
        /// </summary>
        private IList<Impg> _NeueEan;

        /// <summary>
        /// Set once in the constructor, so every record created by one instance carries the same
        /// edit time unless a caller sets it.
        /// </summary>
        public DateTime EditDat { get; set; }

        public StandardArtikelWandlerAean()
            : this(new GrpsImplementation(), new GrpsAktualisierer())
        {
        }

        public StandardArtikelWandlerAean(IGrpsService grpsService, IGrpsAktualisierer grpsAktualisierer)
        {
            _GrpsService = grpsService;
            _GrpsAktualisierer = grpsAktualisierer;
            EditDat = DateTime.Now;
        }

        public FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            _Fehler = new FehlerObjekt();
            _PruefeParameter(serverParameter, importArtikel, artikel);
            _InitialisiereListen();
            _ErstelleListeMitNeuenEans();
            // With nothing new, there is no size lookup and no error.
            if (!_NeueEan.Any()) { return _Fehler; }
            _ErmittleGroessenFuer();
            // A failed size query stops here, before any record is added.
            if (_Fehler.HatFehler()) { return _Fehler; }
            _ErstelleAeanGroessenListe();
            return _Fehler;
        }

        private void _ErstelleListeMitNeuenEans()
        {
            foreach (var groesse in _ImportArtikel.Groessen) {
                if (!_GibtEsDieseEanSchon(groesse)) {
                    _NeueEan.Add(groesse);   
                }                
            }
        }

        private void _ErstelleAeanGroessenListe()
        {
            Grps groesse;
            foreach (var importgroesse in _NeueEan) {
                groesse = _ErmittleGroesse(_Groessen, importgroesse);
                if (groesse == null) {
                    // NEW or ORG in impa_aktion, in any letter case, marks a new article, which
                    // must find every size in the existing grid.
                    if (_IstDasEinNeuerArtikel()) {
                        _Fehler.Add(_ErstelleFehler(importgroesse), null);
                    } else {
                        // Only the size group and size label are set here;
                        // _ErmittleFehlendePosRefs later uses the entry only if its grps_pos_ref
                        // is non-zero.
                        _FehlendeGroessen.Add(new Grps 
                        {
                            grps_gg = _Artikel.Grunddaten.agru_gg,
                            grps_groesse = importgroesse.impg_groesse
                        });
                    }
                }
                else {
                    _Artikel.AeanGroessenListe.Add(_ErstelleNeuAean(groesse, importgroesse));
                }
            }

            // Runs after the loop so that all missing sizes go to the updater in one LegeAn call.
            _ErmittleFehlendePosRefs();
            _SetzeMaxPosRefFuerPreisWandler();
        }

        private void _SetzeMaxPosRefFuerPreisWandler()
        {
            // Checked after records may already have been added, so this error sits beside them.
            if (_Groessen.Count == 0) {
                _Fehler.Add(new Fehler {Fehlermeldung = "Keine Groessen vorhanden."});
                return;
            }

            if (_IstDasEinNeuerArtikel()) {
                // For a new article, an extra record is added for the last size by internal
                // position, with the marker text LetzteGroesse instead of a real EAN and no
                // original size.
                _Artikel.AeanGroessenListe.Add(
                    _ErstelleNeuAean(_Groessen.Last(), new Impg {impg_ean = "LetzteGroesse"}));
            }
        }

        private void _ErmittleFehlendePosRefs()
        {
            if (!_FehlendeGroessen.Any()) { return; } 

            var antwort = _GrpsAktualisierer.LegeAn(_ServerParameter, _FehlendeGroessen);
            // Updater errors are merged in, but matching continues with whatever position
            // references were set.
            if (antwort != null && antwort.HatFehler()) { _Fehler.AddRange(antwort); }

            Grps groesse;
            foreach (var importgroesse in _NeueEan) {
                groesse = _ErmittleGroesse(_FehlendeGroessen, importgroesse);
                // Entries still at position reference 0 are skipped without an error.
                if (groesse != null && groesse.grps_pos_ref != 0) {
                    _Artikel.AeanGroessenListe.Add(
                        _ErstelleNeuAean(groesse, importgroesse));
                }
            }
        }

        private bool _IstDasEinNeuerArtikel()
        {
            return _ImportArtikel.Artikeldaten.impa_aktion.ToUpper() == "NEW" || _ImportArtikel.Artikeldaten.impa_aktion.ToUpper() == "ORG";
        }

        private Grps _ErmittleGroesse(IList<Grps> groessen, Impg importgroesse)
        {
            // An import size matches on either the grid size or its original size; the first match
            // in list order wins.
            return groessen.FirstOrDefault(x => x.grps_groesse == importgroesse.impg_groesse || x.grps_originalgroesse == importgroesse.impg_groesse);
        }

        private bool _GibtEsDieseEanSchon(Impg importgroesse)
        {
            return _Artikel.AeanGroessenListe.FirstOrDefault(x => x.aean_ean13 == importgroesse.impg_ean) != null;
        }

        private Aean _ErstelleNeuAean(Grps groesse, Impg importgroesse)
        {
            return new Aean
            {                
                aean_key_agru = _Artikel.Ausfuehrung.aaus_key_agru,
                aean_key_aaus = _Artikel.Ausfuehrung.aaus_key_aaus,
                aean_counter = _ErmittleCounter(groesse),
                aean_pos_ref = groesse.grps_pos_ref,
                aean_ean13 = importgroesse.impg_ean,
                aean_originalgroesse = importgroesse.impg_groesse,
                aean_editdat = EditDat,
                Status = ElementStatus.Neu
            };
        }

        private string _ErstelleFehler(Impg importgroesse)
        {
            return string.Format("Für die EAN <{0}> und Größe <{1}> des ImportArtikels konnte keine PosRef im GG <{2}> für den Artikel {3} aus {4} gefunden werden.",
                importgroesse.impg_ean, importgroesse.impg_groesse, _Artikel.Grunddaten.agru_gg, 
                _ImportArtikel.Artikeldaten.impa_key_impa, _ImportArtikel.Artikeldaten.impa_key_impk);
        }

        private short _ErmittleCounter(Grps groesse)
        {
            // Counts the records already sharing this position reference, including ones added
            // earlier in this call; with two such records, the new one gets 3.
            return (short)(_Artikel.AeanGroessenListe.Count(x => x.aean_pos_ref == groesse.grps_pos_ref) + 1);
        }

        private void _InitialisiereListen()
        {
            if (_Artikel.AeanGroessenListe == null) {
                _Artikel.AeanGroessenListe = new List<Aean>();
            }
            _NeueEan = new List<Impg>();
            _FehlendeGroessen = new List<Grps>();
        }

        private void _ErmittleGroessenFuer()
        {
            try
            {
                var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "grps_gg", _Artikel.Grunddaten.agru_gg);
                // Ordering by internal position makes Last() in _SetzeMaxPosRefFuerPreisWandler
                // the size with the highest internal position.
                _Groessen = _GrpsService.HoleAlleFuerFilter(_ServerParameter, filter).OrderBy(x => x.grps_int_pos).ToList();
            }
            catch (Exception e)
            {
                // The message is recorded and _Groessen keeps its previous value, which Wandle's
                // error check keeps from being used.
                _Fehler.Add(e.Message, null);
            }
        }

        private void _PruefeParameter(ServerParameter serverParameter,
            ImportArtikel importArtikel, Artikel artikel)
        {
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            if (importArtikel == null) {  throw new ArgumentNullException("importArtikel"); }
            if (importArtikel.Groessen == null) { throw new ArgumentException("importArtikel"); }
            if (artikel == null) { throw new ArgumentNullException("artikel"); }
            // A blank size group is rejected because every size lookup and every missing-size
            // entry depends on it.
            if (artikel.Grunddaten == null || string.IsNullOrWhiteSpace(artikel.Grunddaten.agru_gg)) {
                throw new ArgumentException("artikel"); }
            _ServerParameter = serverParameter;
            _Artikel = artikel;
            _ImportArtikel = importArtikel;
        }
    }
}
