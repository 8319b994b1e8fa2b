/*
 * Picks a size range (Frgg) for FEDAS-coded articles. _ErstelleFilter turns _Groessenliste into a
 * filter: origin value 1 together with one print-size criterion per size, plus extra criteria for
 * sizes that begin with a run of X, rewritten as a count followed by a single X.
 * _ErmittleGroessengang then works on _FrggListe as the base class leaves it and tries an ordered
 * chain of rules. Each rule returns true only after it has called _SetzeFrgg, so the first rule
 * that matches decides the result. One rule fetches reference size ranges for _WgruFedas through
 * the injected IFzggService into _FzggListe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerFedas : GgErmittlerBasis, IGgErmittlerFedas
    {
        /// <summary>
        /// Reference size range lookup, used only by the reference rule in the selection chain.
        /// </summary>
        private readonly IFzggService _FzggService;
        /// <summary>
        /// Overwritten on every reference lookup, so it only reflects the most recent call of
        /// _ErmittleGroessengang.
        /// </summary>
        private IList<Fzgg> _FzggListe;

        /// <summary>
        /// Without arguments, a new FrggImplementation is created, and through the next constructor
        /// a new FzggImplementation as well.
        /// </summary>
        public GgErmittlerFedas()
            : this(new FrggImplementation())
        {
        }
        public GgErmittlerFedas(IFrggService frggService)
            : this(frggService, new FzggImplementation())
        {
        }

        public GgErmittlerFedas(IFrggService frggService, IFzggService fzggService)
            : base(frggService)
        {
            _FzggService = fzggService;
        }

        protected override void _ErstelleFilter()
        {
            _AnzahlGroessen = _Groessenliste.Count;
            var listFilter = _Groessenliste.Select(_ErstelleFilterkriteriumFuer).ToList();
            // Adds numeric spellings of X-run sizes next to the originals. For example, "XXL"
            // starts with "XX" but not "XXX", so it also gets a criterion for "2XL", and "XXXL"
            // gets one for "3XL".
            foreach (var aussen in _Groessenliste.Where(x => x.StartsWith("XX") && !x.StartsWith("XXX")))
            {
                listFilter.Add(_ErstelleFilterkriteriumFuer(aussen.Replace("XX", "2X")));
            }
            foreach (var aussen in _Groessenliste.Where(x => x.StartsWith("XXX") && !x.StartsWith("XXXX")))
            {
                listFilter.Add(_ErstelleFilterkriteriumFuer(aussen.Replace("XXX", "3X")));
            }
            foreach (var aussen in _Groessenliste.Where(x => x.StartsWith("XXXX") && !x.StartsWith("XXXXX")))
            {
                listFilter.Add(_ErstelleFilterkriteriumFuer(aussen.Replace("XXXX", "4X")));
            }
            foreach (var aussen in _Groessenliste.Where(x => x.StartsWith("XXXX") && !x.StartsWith("XXXXX")))
            {
                listFilter.Add(_ErstelleFilterkriteriumFuer(aussen.Replace("XXXX", "4X")));
            }
            foreach (string aussen in _Groessenliste.Where(x => x.StartsWith("XXXXX") && !x.StartsWith("XXXXXX"))) {
              listFilter.Add (_ErstelleFilterkriteriumFuer (aussen.Replace ("XXXXX", "5X")));
            }
            // This loop has no upper bound on the run length, so every size beginning with six or
            // more X lands here.
            foreach (string aussen in _Groessenliste.Where(x => x.StartsWith("XXXXXX"))) {
              listFilter.Add (_ErstelleFilterkriteriumFuer (aussen.Replace ("XXXXXX", "6X")));
            }
            // The outer list pairs the origin condition frgg_herkunft = 1 with the nested list of
            // print-size criteria built above.
            _Filter = new List<Filterkriterium>
                         {
                             new Filterkriterium
                                 {
                                     Filtertyp = Filtertyp.Einfach,
                                     Operator = Operator.Gleich,
                                     Tabellenfeld = "frgg_herkunft",
                                     Wert = 1
                                 },
                             new Filterkriterium
                                 {
                                     Filtertyp = Filtertyp.FilterListe,
                                     Operator = Operator.Gleich,
                                     FilterListe = listFilter
                                 }
                         };
        }

        /// <summary>
        /// Maps one incoming size to an equality criterion on frgg_druckgroesse. Subclasses
        /// override it to rewrite the size first, for example replacing separators, before it is
        /// compared.
        /// </summary>
        protected virtual Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            return new Filterkriterium
                       {
                           Filtertyp = Filtertyp.FilterListe,
                           Operator = Operator.Gleich,
                           Wert = groesse,
                           Tabellenfeld = "frgg_druckgroesse"
                       };
        }

        /// <summary>
        /// The order of the checks is the priority. If the list is null or empty, nothing is set.
        /// Otherwise an exact match with the FEDAS range is tried first, then a single result, then
        /// a reference match, then the origin-and-suffix rules, and finally index 0.
        /// </summary>
        protected override void _ErmittleGroessengang()
        {
            if (_WurdeKeinMoeglicherFedasGroessengangGefunden()) return;
            if (_IstDerGroessengangEinerDerMoeglichenFedasGroessengaenge()) return;
            if (_WurdeGenauEinGroessengangGefunden()) return;
            if (_HatEinerDerMoeglichenGroessengaengeEinenPassendenReferenzGroessengang()) return;
            if (_GibtEsEinenGroessengangOhneNullNull()) return;
            if (_GibtEsEinenGroessengangMitPunktNullNull()) return;
            if (_GibtEsEinenGroessengangMitDerHerkunftFedas()) return;

            _NimmDenErstenMoeglichenGroessengang();
        }

        private bool _IstDerGroessengangEinerDerMoeglichenFedasGroessengaenge()
        {
            if (string.IsNullOrEmpty(_GgFedas))
                return false;
            // Returns false unless at least one entry, cut to the length of _GgFedas, equals
            // _GgFedas exactly.
            if (_FrggListe.OrderByDescending(x => x.frgg_gg).All(x => _KuerzeDenFedasGgAufKatalogGgLaenge(x) != _GgFedas)) return false;

            // Among the matching entries, the one with the lowest frgg_herkunft wins, and on a tie
            // the one with the highest frgg_gg.
            Frgg frgg = _FrggListe.OrderBy(x => x.frgg_herkunft).ThenByDescending(x => x.frgg_gg).First(x => _KuerzeDenFedasGgAufKatalogGgLaenge(x) == _GgFedas);
            _SetzeFrgg(frgg);
            return true;
        }

        /// <summary>
        /// Brings a catalogue range to the comparison length. With _GgFedas "1234", frgg_gg
        /// "123456" becomes "1234", while frgg_gg "12" is only trimmed and stays "12", so it cannot
        /// match. Note that the length is taken from the trimmed _GgFedas, but the caller compares
        /// against the untrimmed value.
        /// </summary>
        private string _KuerzeDenFedasGgAufKatalogGgLaenge(Frgg x)
        {
            if (x.frgg_gg.Trim().Length > _GgFedas.Trim().Length)
            {
                return x.frgg_gg.Substring(0, _GgFedas.Trim().Length);
            }
            return x.frgg_gg.Trim();
        }

        private bool _WurdeKeinMoeglicherFedasGroessengangGefunden()
        {
            return _FrggListe == null || _FrggListe.Count == 0;
        }

        private bool _WurdeGenauEinGroessengangGefunden()
        {
            if (_FrggListe.Count != 1) return false;

            _SetzeFrgg(_FrggListe.First());
            return true;
        }

        /// <summary>
        /// The lookup runs before the check, so _FzggListe is refreshed even when no entry ends up
        /// matching.
        /// </summary>
        private bool _HatEinerDerMoeglichenGroessengaengeEinenPassendenReferenzGroessengang()
        {
            _ErstelleListeDerMoeglichenReferenzGroessengaenge();
            return _GibtEsEinenReferenzGroessengang() && _NimmDenErstenGroessengangDerZuDenReferenzGroessengaengenPasst();
        }

        private void _ErstelleListeDerMoeglichenReferenzGroessengaenge()
        {
            // Queries with a newly created ServerParameter and a single equality filter on
            // fzgg_fedas using _WgruFedas.
            _FzggListe = _FzggService.HoleAlleFuerFilter(new ServerParameter(), _ErzeugeFzggFilter());
        }

        private IList<Filterkriterium> _ErzeugeFzggFilter()
        {
            return new List<Filterkriterium>
                       {
                           new Filterkriterium
                               {
                                   Filtertyp = Filtertyp.Einfach,
                                   Operator = Operator.Gleich,
                                   Tabellenfeld = "fzgg_fedas",
                                   Wert = _WgruFedas
                               }
                       };
        }

        private bool _GibtEsEinenReferenzGroessengang()
        {
            return _FzggListe != null && _FzggListe.Count > 0;
        }

        private bool _NimmDenErstenGroessengangDerZuDenReferenzGroessengaengenPasst()
        {
            // Picks the first entry in list order whose frgg_refgg appears as fzgg_refgg in any
            // loaded reference range.
            if (!_FrggListe.Any(x => _FzggListe.Any(y => y.fzgg_refgg == x.frgg_refgg)))
                return false;

            _SetzeFrgg(_FrggListe.First(x => _FzggListe.Any(y => y.fzgg_refgg == x.frgg_refgg)));
            return true;
        }

        private bool _GibtEsEinenGroessengangOhneNullNull()
        {
            return _FrggListe.Any(_EndetDerGroessenGangNichtMitNullNull);
        }

        /// <summary>
        /// This predicate sets the range as a side effect, and Any stops at the first true result,
        /// so the first qualifying entry in list order is taken. It requires origin 1 and at least
        /// two characters that do not end in "00". For example, "1234" is taken and "1200" is
        /// skipped.
        /// </summary>
        private bool _EndetDerGroessenGangNichtMitNullNull(Frgg frgg)
        {
            if (frgg.frgg_herkunft != 1 || frgg.frgg_gg.Length < 2 || frgg.frgg_gg.Substring(frgg.frgg_gg.Length - 2, 2) == "00") return false;

            _SetzeFrgg(frgg);
            return true;
        }

        private bool _GibtEsEinenGroessengangMitPunktNullNull()
        {
            return _FrggListe.Any(_EndetDerGroessengangAufPunktNullNull);
        }

        /// <summary>
        /// Accepts any origin. For example, "12.00" qualifies. An origin-1 entry ending in ".00"
        /// also ends in "00", so the previous rule always passes it over and it can only be picked
        /// here.
        /// </summary>
        private bool _EndetDerGroessengangAufPunktNullNull(Frgg frgg)
        {
            if (frgg.frgg_gg.Length < 3 || frgg.frgg_gg.Substring(frgg.frgg_gg.Length - 3, 3) != ".00") return false;

            _SetzeFrgg(frgg);
            return true;
        }

        private bool _GibtEsEinenGroessengangMitDerHerkunftFedas()
        {
            return _FrggListe.Any(_IstEsEinGroessengangMitHerkunftFedas);
        }

        /// <summary>
        /// The first entry with origin 1 in list order wins, whatever its range text looks like.
        /// </summary>
        private bool _IstEsEinGroessengangMitHerkunftFedas(Frgg frgg)
        {
            if (frgg.frgg_herkunft != 1) return false;

            _SetzeFrgg(frgg);
            return true;
        }

        /// <summary>
        /// Only reached after the first check has ruled out a null or empty list, so index 0
        /// exists.
        /// </summary>
        private void _NimmDenErstenMoeglichenGroessengang()
        {
            _SetzeFrgg(_FrggListe[0]);
        }
    }
}
