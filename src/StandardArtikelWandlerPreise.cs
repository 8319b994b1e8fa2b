/*
 * Turns the size-level prices of an ImportArtikel into new PreisPosition entries on an Artikel.
 * Wandle first checks its arguments, which throws on bad input. It then builds a list of prices
 * with duplicates removed, each tied to a position reference found through the size's EAN. It
 * reads the highest position reference from the "LetzteGroesse" entry and removes that entry. If
 * the price-difference checker finds no change, it stops there. Otherwise it appends the positions
 * and moves the highest position reference onto that maximum. If there are still no positions, it
 * adds default prices of 1, then sets price levels. Every other problem is collected in the
 * returned FehlerObjekt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class StandardArtikelWandlerPreise : IStandardArtikelWandler
    {
        /// <summary>
        /// Both dates are stamped on every Arek and Arvk built. They default to the start of today
        /// and to construction time, and callers can overwrite them before calling Wandle.
        /// </summary>
        public DateTime AbDatum { get; set; }
        public DateTime EditDat { get; set; }

        private readonly IStandardArtikelPreisFunktionen _ArtikelPreisFunktionen;
        private readonly IPreisUnterschiedsErmittler _PreisUnterschiedsErmittler;
        private readonly IPreislagenSetzer _PreislagenSetzer;
        private FehlerObjekt _Fehler;
        private Artikel _Artikel;
        private ImportArtikel _ImportArtikel;
        private IList<StandardArtikelPreis> _Preise;
        /// <summary>
        /// Filled from the "LetzteGroesse" entry on each call. It is the position reference given
        /// to the highest-positioned price and to default prices.
        /// </summary>
        private byte _MaxPosRef;
        private ServerParameter _Serverparameter;

        public StandardArtikelWandlerPreise()
            : this(new PreislagenSetzer(), new StandardArtikelPreisFunktionen(), new PreisUnterschiedsErmittler())
        {
        }

        public StandardArtikelWandlerPreise(IPreislagenSetzer preislagenSetzer,
                                            IStandardArtikelPreisFunktionen artikelPreisFunktionen,
                                            IPreisUnterschiedsErmittler preisUnterschiedsErmittler)
        {
            _PreislagenSetzer = preislagenSetzer;
            _ArtikelPreisFunktionen = artikelPreisFunktionen;
            _PreisUnterschiedsErmittler = preisUnterschiedsErmittler;
            AbDatum = DateTime.Now.SetzeZeitAufTagesAnfang(); 
            EditDat = DateTime.Now;
        }

        public FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            // Each call starts with a fresh error object. The argument and article fields are
            // overwritten in _PruefeParameter, so no state carries over except the dates.
            _Fehler = new FehlerObjekt();
            _PruefeParameter(serverParameter, importArtikel, artikel);
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            // The price list is built before the marker entry is removed, so the EAN lookup still
            // sees the "LetzteGroesse" entry.
            _ErstelleEindeutigePreisListe();
            _ErmittelMaxPosRef();
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            _InitialisierePreise();
            // Positions already on the article are compared with the new list. When they match,
            // the article is left untouched and no default prices or price levels are set.
            bool preiseGeaendert = _PreisUnterschiedsErmittler.GibtEsUnterschiede(_Artikel.Artikelpreise.Preise, _Preise);
            if (!preiseGeaendert)
            {
                return _Fehler;
            }
            
            _ErstellePreise();
            _SetzeLetzenPreisaufMaxPosRef();
            _PruefePreise();
            _SetzePreislagen();
            return _Fehler;
        }

        /// <summary>
        /// Keeps one price per distinct supplier price triple. If no size gives a valid price,
        /// _Preise stays empty.
        /// </summary>
        private void _ErstelleEindeutigePreisListe()
        {
            var preise = _ErstellePreislisteMitPosRef();
            _Preise = new List<StandardArtikelPreis>();
            if (!preise.Any())
            {
                return;
            }

            // Walking from the highest PosRef down keeps the highest PosRef of each duplicate
            // group. For example, PosRefs 3, 5 and 7 where 3 and 7 share all three prices keep 7
            // and 5.
            foreach (StandardArtikelPreis preis in preise.OrderByDescending(x => x.PosRef))
            {
                if (_Preise.FirstOrDefault(x => _SindDieseStandardArtikelPreiseGleich(x, preis)) == null)
                {
                    _Preise.Add(preis);
                }
            }
        }

        /// <summary>
        /// Only the three supplier amounts count. EAN, exchange rates and currency are ignored, so
        /// sizes with equal amounts but different rates collapse into one.
        /// </summary>
        private bool _SindDieseStandardArtikelPreiseGleich(StandardArtikelPreis x, StandardArtikelPreis preis)
        {
            if (x.EkNetto == preis.EkNetto
                && x.VkMond == preis.VkMond
                && x.VkSoll == preis.VkSoll)
            {
                return true;
            }

            return false;
        }

        private List<StandardArtikelPreis> _ErstellePreislisteMitPosRef()
        {
            List<StandardArtikelPreis> preise = new List<StandardArtikelPreis>();
            foreach (Impg groesse in _ImportArtikel.Groessen)
            {
                // A size is skipped only when all three supplier prices are 0; one nonzero price
                // keeps it.
                if (_SindAllePreise0(groesse))
                {
                    continue;
                }

                byte posref = _ErmittelPosRef(groesse.impg_ean);
                // Position reference 0 means the EAN matched no article size, so such sizes are
                // dropped.
                if (_IstDiePosRefGueltig(posref))
                {
                    preise.Add(_ErstelleNeuenStandardArtikelPreisAus(groesse, posref));
                }
            }

            return preise;
        }

        private static bool _IstDiePosRefGueltig(byte posref)
        {
            return 0 != posref;
        }

        private bool _SindAllePreise0(Impg groesse)
        {
            if (0 == groesse.impg_ek_netto
                && 0 == groesse.impg_vk_mond
                && 0 == groesse.impg_vk_soll)
            {
                return true;
            }

            return false;
        }

        private byte _ErmittelPosRef(string ean)
        {
            // The first article size with an equal EAN13 wins.
            Aean aean = _Artikel.AeanGroessenListe.FirstOrDefault(x => x.aean_ean13 == ean);
            if (null != aean)
            {
                return aean.aean_pos_ref;
            }

            return 0;
        }

        private StandardArtikelPreis _ErstelleNeuenStandardArtikelPreisAus(Impg groesse, byte posref)
        {
            // The raw supplier amounts are kept in EkNetto, VkMond and VkSoll. The converted
            // amounts go into the *Hauswaer fields. The markup is computed from the converted
            // target selling price and purchase price.
            decimal vk = _ErmittelPreis(groesse.impg_vk_mond, groesse.impg_vk_kurs);
            decimal vkSoll = _ErmittelPreis(groesse.impg_vk_soll, groesse.impg_vk_kurs);
            decimal ek = _ErmittelPreis(groesse.impg_ek_netto, groesse.impg_ek_kurs);
            decimal aufschlag = _ErmittelAufschlag(vkSoll, ek);
            StandardArtikelPreis neu = new StandardArtikelPreis
            {
                PosRef = posref,
                EkNetto = groesse.impg_ek_netto,
                VkMond = groesse.impg_vk_mond,
                VkSoll = groesse.impg_vk_soll,
                Ean = groesse.impg_ean,
                EkHauswaer = ek,
                VkHauswaer = vkSoll,
                VkMondHauswaer = vk,
                Aufschlag = aufschlag,
                EkWaehrung = groesse.impg_ek_waehrung,
                EkKurs = groesse.impg_ek_kurs ?? 1,
                VkKurs = groesse.impg_vk_kurs ?? 1
            };
            return neu;
        }

        private void _ErmittelMaxPosRef()
        {
            Aean letzteGroesse = _Artikel.AeanGroessenListe.FirstOrDefault(x => x.aean_ean13 == "LetzteGroesse");
            if (letzteGroesse == null)
            {
                // Without the marker entry there is no maximum position reference, so Wandle
                // returns this error before touching the article's prices.
                _Fehler.Add(new Fehler
                {
                    Fehlermeldung = string.Format("Keine MaxPosRef bei Artikel mit KeyImpa {0} und KeyImpk {1}.",
                        _ImportArtikel.Artikeldaten.impa_key_impa,
                        _ImportArtikel.Artikeldaten.impa_key_impk)
                });
                return;
            }

            _MaxPosRef = letzteGroesse.aean_pos_ref;
            // The marker is removed from the article's own size list, so it is not there for later
            // use of that list.
            _Artikel.AeanGroessenListe.Remove(letzteGroesse);
        }

        private void _InitialisierePreise()
        {
            if (_Artikel.Artikelpreise == null)
            {
                _Artikel.Artikelpreise = new Artikelpreise();
            }

            if (_Artikel.Artikelpreise.Preise == null)
            {
                // Creating the collections lets the later steps add to Preise without null checks.
                _Artikel.Artikelpreise.Preise = new System.Collections.ObjectModel.ObservableCollection<PreisPosition>();
            }
        }

        private void _ErstellePreise()
        {
            foreach (var preis in _Preise)
            {
                // New positions are appended to any existing ones, which also count in the maximum
                // and empty checks that follow.
                _Artikel.Artikelpreise.Preise.Add(new PreisPosition
                {
                    Ek = _ErstelleEkPreis(preis),
                    Vk = _ErstelleVkPreis(preis),
                    Status = ElementStatus.Neu,
                });
            }
        }

        private void _SetzeLetzenPreisaufMaxPosRef()
        {
            if (!_Artikel.Artikelpreise.Preise.Any())
            {
                return;
            }

            // The maximum is taken over all positions, old and new. For example, PosRefs 2 and 5
            // with _MaxPosRef 9 change the position at 5 to 9 on both Ek and Vk.
            var maxPosref = _Artikel.Artikelpreise.Preise.Max(x => x.Ek.arek_pos_ref);
            if (maxPosref == _MaxPosRef)
            {
                return;
            }

            // If several positions share the maximum, only the first one found is moved.
            var lastPreis = _Artikel.Artikelpreise.Preise.First(x => x.Ek.arek_pos_ref == maxPosref);
            lastPreis.Ek.arek_pos_ref = _MaxPosRef;
            lastPreis.Vk.arvk_pos_ref = _MaxPosRef;
        }

        private void _PruefePreise()
        {
            // Default prices are added only when the collection is still empty after the new
            // prices were appended.
            if (_Artikel.Artikelpreise.Preise.Any())
            {
                return;
            }

            _ErstelleDefaultPreise();
        }

        private void _ErstelleDefaultPreise()
        {
            var defaultPreis = new StandardArtikelPreis
            {
                PosRef = _MaxPosRef,
                EkNetto = 1,
                VkMond = 1,
                VkSoll = 1,
                EkHauswaer = 1,
                VkHauswaer = 1,
                VkMondHauswaer = 1,
                Aufschlag = 1,
                EkKurs = 1,
                VkKurs = 1
            };
            _Artikel.Artikelpreise.Preise.Add(new PreisPosition { Ek = _ErstelleEkPreis(defaultPreis), Vk = _ErstelleVkPreis(defaultPreis) });
            // Adding this message makes HatFehler true for the result, even though the article now
            // has prices.
            _Fehler.Add(string.Format("Der ImportArtikel {0} aus {1} hatte keine gültigen Preise. Es wurden Defaultpreise angelegt.",
                _ImportArtikel.Artikeldaten.impa_key_impa, _ImportArtikel.Artikeldaten.impa_key_impk));
        }

        private void _SetzePreislagen()
        {
            try
            {
                _PreislagenSetzer.SetzePreislagenIn(_Serverparameter, _Artikel.Artikelpreise.Preise);
            }
            catch (Exception ex)
            {
                // Any exception from the price level setter becomes an error message, so Wandle
                // returns instead of throwing.
                _Fehler.Add(ex.Message);
            }
        }

        private Arvk _ErstelleVkPreis(StandardArtikelPreis preis)
        {
            // All three selling-price fields get the converted target price, and the branch key is
            // fixed at 0.
            return new Arvk
            {
                arvk_key_agru = _Artikel.Ausfuehrung.aaus_key_agru,
                arvk_key_aaus = _Artikel.Ausfuehrung.aaus_key_aaus,
                arvk_editdat = EditDat,
                arvk_editor = _Serverparameter.Editor,
                arvk_ab = AbDatum,
                arvk_key_fili = 0,
                arvk_pos_ref = preis.PosRef,
                arvk_mond = preis.VkMondHauswaer,
                arvk_vk_soll = preis.VkHauswaer,
                arvk_vk_akt = preis.VkHauswaer,
                arvk_vk_auswert = preis.VkHauswaer,
                arvk_aufs = preis.Aufschlag,
                Status = ElementStatus.Neu
            };
        }

        private Arek _ErstelleEkPreis(StandardArtikelPreis preis)
        {
            // The raw supplier price goes into arek_ek_lief, and the converted price goes into
            // both net and gross.
            return new Arek
            {
                arek_key_agru = _Artikel.Ausfuehrung.aaus_key_agru,
                arek_key_aaus = _Artikel.Ausfuehrung.aaus_key_aaus,
                arek_editdat = EditDat,
                arek_editor = _Serverparameter.Editor,
                arek_ab = AbDatum,
                arek_pos_ref = preis.PosRef,
                arek_ek_waer = preis.EkWaehrung,
                arek_kurs = preis.EkKurs,
                arek_ek_lief = preis.EkNetto,
                arek_netto = preis.EkHauswaer,
                arek_brutto = preis.EkHauswaer,
                Status = ElementStatus.Neu
            };
        }

        private decimal _ErmittelAufschlag(decimal vk, decimal ek)
        {
            return _PruefeAufFehler(_ArtikelPreisFunktionen.ErmittelAufschlag(_Serverparameter, vk, ek));
        }

        private decimal _ErmittelPreis(decimal? preis, decimal? kurs)
        {
            return _PruefeAufFehler(_ArtikelPreisFunktionen.ErmittelPreis(preis, kurs));
        }

        private decimal _PruefeAufFehler(decimal ergebnis)
        {
            // After each call, errors from the price functions are copied into _Fehler. The result
            // is returned whether or not errors were found.
            if (_ArtikelPreisFunktionen.Fehler != null && _ArtikelPreisFunktionen.Fehler.HatFehler())
            {
                _Fehler.AddRange(_ArtikelPreisFunktionen.Fehler);
            }

            return ergebnis;
        }


        private void _PruefeParameter(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            // These checks throw instead of adding to _Fehler. The fields are assigned only after
            // all of them pass.
            if (null == importArtikel)
            {
                throw new ArgumentNullException("importArtikel");
            }

            if (null == importArtikel.Groessen)
            {
                throw new ArgumentException("importArtikel");
            }

            if (null == artikel)
            {
                throw new ArgumentNullException("artikel");
            }

            if (null == artikel.AeanGroessenListe)
            {
                throw new ArgumentException("artikel");
            }

            if (null == serverParameter)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _Serverparameter = serverParameter;
            _Artikel = artikel;
            _ImportArtikel = importArtikel;
        }
    }
}
