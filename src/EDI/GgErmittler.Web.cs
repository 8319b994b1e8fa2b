/*
 * Picks one size-run record (Frgg) for a list of article sizes. _ErstelleFilter builds the query
 * filter from the sizes. _ErmittleGroessengang then chooses one entry of _FrggListe through an
 * ordered chain of checks, and each check ends the search by calling _SetzeFrgg when it applies.
 * Sizes written with repeated X letters are also searched in their numeric spelling, e.g. "XXL"
 * also as "2XL". Reference records fetched through the injected IFzggService are kept in
 * _FzggListe and are used by one step of the chain.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerWeb : GgErmittlerBasis, IGgErmittlerWeb
    {
        readonly IFzggService _FzggService;
        IList<Fzgg> _FzggListe;

        public GgErmittlerWeb()
            : this(new FrggImplementation())
        {
        }

        public GgErmittlerWeb(IFrggService frggService)
            : this(frggService, new FzggImplementation())
        {
        }

        public GgErmittlerWeb(IFrggService frggService, IFzggService fzggService)
            : base(frggService)
        {
            _FzggService = fzggService;
        }

        protected override void _ErstelleFilter()
        {
            // Counts only the input sizes, before the extra X spellings below are appended.
            _AnzahlGroessen = _Groessenliste.Count;
            // One equality criterion per input size; the loops below only append to this list.
            var filterkriterienListe = _Groessenliste.Select(_ErstelleFilterkriteriumFuer).ToList();

            // Exactly two leading X: "XXL" also adds "2XL". Replace swaps every "XX" run in the
            // string, not just the prefix.
            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XX") && !x.StartsWith("XXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XX", "2X")));
            }

            // Exactly three leading X: "XXXL" also adds "3XL".
            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XXX") && !x.StartsWith("XXXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XXX", "3X")));
            }

            // Exactly four leading X: "XXXXL" also adds "4XL".
            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XXXX") && !x.StartsWith("XXXXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XXXX", "4X")));
            }

            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XXXX") && !x.StartsWith("XXXXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XXXX", "4X")));
            }

            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XXXXX") && !x.StartsWith("XXXXXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XXXXX", "5X")));
            }

            // Six or more leading X fall into this last group, e.g. "XXXXXXL" also adds "6XL".
            foreach (var groesse in _Groessenliste.Where(x => x.StartsWith("XXXXXX")))
            {
                filterkriterienListe.Add(_ErstelleFilterkriteriumFuer(groesse.Replace("XXXXXX", "6X")));
            }

            // The first criterion is an AND match of frgg_herkunft against 3. The second is an OR
            // group holding every size criterion built above.
            _Filter = new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Und,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "frgg_herkunft",
                    Wert = 3
                },
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Oder,
                    Operator = Operator.Gleich,
                    FilterListe = filterkriterienListe
                }
            };
        }

        /// <summary>
        /// Builds one OR criterion that compares frgg_druckgroesse with the size exactly as given.
        /// </summary>
        protected virtual Filterkriterium _ErstelleFilterkriteriumFuer(string groesse)
        {
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.Oder,
                Operator = Operator.Gleich,
                Wert = groesse,
                Tabellenfeld = "frgg_druckgroesse"
            };
        }

        /// <summary>
        /// The checks run in a fixed order and the first one that applies wins. An empty candidate
        /// list selects nothing. Otherwise the order is a FEDAS size-run match, a single candidate,
        /// a reference match, then suffix and origin preferences, and last the first entry.
        /// </summary>
        protected override void _ErmittleGroessengang()
        {
            if (_WurdeKeinMoeglicherFedasGroessengangGefunden())
            {
                return;
            }

            if (_IstDerGroessengangEinerDerMoeglichenFedasGroessengaenge())
            {
                return;
            }

            if (_WurdeGenauEinGroessengangGefunden())
            {
                return;
            }

            if (_HatEinerDerMoeglichenGroessengaengeEinenPassendenReferenzGroessengang())
            {
                return;
            }

            if (_GibtEsEinenGroessengangOhneNullNull())
            {
                return;
            }

            if (_GibtEsEinenGroessengangMitPunktNullNull())
            {
                return;
            }

            if (_GibtEsEinenGroessengangMitDerHerkunftFedas())
            {
                return;
            }

            _NimmDenErstenMoeglichenGroessengang();
        }

        private bool _IstDerGroessengangEinerDerMoeglichenFedasGroessengaenge()
        {
            // Without a FEDAS size run this step cannot match, and the chain moves on.
            if (string.IsNullOrEmpty(_GgFedas))
            {
                return false;
            }

            if (_FrggListe.OrderByDescending(x => x.frgg_gg).All(x => _KuerzeDenFedasGgAufKatalogGgLaenge(x) != _GgFedas))
            {
                return false;
            }

            // Among the matching candidates, the lowest frgg_herkunft wins, and a tie goes to the
            // highest frgg_gg.
            var frgg = _FrggListe
                .OrderBy(x => x.frgg_herkunft)
                .ThenByDescending(x => x.frgg_gg)
                .First(x => _KuerzeDenFedasGgAufKatalogGgLaenge(x) == _GgFedas);
            _SetzeFrgg(frgg);
            return true;
        }

        /// <summary>
        /// Cuts a longer frgg_gg to the trimmed length of _GgFedas. For example, _GgFedas "123" and
        /// frgg_gg "12345" give "123", which then equals _GgFedas. A shorter or equal frgg_gg is
        /// only trimmed.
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
            // If this is true, no Frgg is set and the determination ends without a result.
            return _FrggListe == null || _FrggListe.Count == 0;
        }

        private bool _WurdeGenauEinGroessengangGefunden()
        {
            if (_FrggListe.Count != 1)
            {
                return false;
            }

            // With exactly one candidate, it is taken without any further preference.
            _SetzeFrgg(_FrggListe.First());
            return true;
        }

        private bool _HatEinerDerMoeglichenGroessengaengeEinenPassendenReferenzGroessengang()
        {
            // Reloads _FzggListe on every call, so it always reflects the current _WgruFedas.
            _ErstelleListeDerMoeglichenReferenzGroessengaenge();
            return _GibtEsEinenReferenzGroessengang() && _NimmDenErstenGroessengangDerZuDenReferenzGroessengaengenPasst();
        }

        private void _ErstelleListeDerMoeglichenReferenzGroessengaenge()
        {
            // Passes a new ServerParameter rather than the caller's.
            _FzggListe = _FzggService.HoleAlleFuerFilter(new ServerParameter(), _ErzeugeFzggFilter());
        }

        private IList<Filterkriterium> _ErzeugeFzggFilter()
        {
            var filterkriterienListe = new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    // Reference records are selected by the FEDAS article group only.
                    Filtertyp = Filtertyp.Und,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "fzgg_fedas",
                    Wert = _WgruFedas
                }
            };
            return filterkriterienListe;
        }

        private bool _GibtEsEinenReferenzGroessengang()
        {
            return _FzggListe != null && _FzggListe.Count > 0;
        }

        private bool _NimmDenErstenGroessengangDerZuDenReferenzGroessengaengenPasst()
        {
            if (!_FrggListe.Any(x => _FzggListe.Any(y => y.fzgg_refgg == x.frgg_refgg)))
            {
                return false;
            }

            // Takes the first candidate in list order whose frgg_refgg equals some fzgg_refgg in
            // the reference list.
            _SetzeFrgg(_FrggListe.First(x => _FzggListe.Any(y => y.fzgg_refgg == x.frgg_refgg)));
            return true;
        }

        private bool _GibtEsEinenGroessengangOhneNullNull()
        {
            return _FrggListe.Any(_EndetDerGroessenGangNichtMitNullNull);
        }

        /// <summary>
        /// Used as the Any predicate, so the first candidate in list order that passes is selected
        /// as a side effect, and Any stops there. It needs frgg_herkunft 1 and an frgg_gg of at
        /// least two characters not ending in "00": "4650" fails, "4651" passes. The length test
        /// keeps Substring in range.
        /// </summary>
        private bool _EndetDerGroessenGangNichtMitNullNull(Frgg frgg)
        {
            if (frgg.frgg_herkunft != 1
                || frgg.frgg_gg.Length < 2
                || frgg.frgg_gg.Substring(frgg.frgg_gg.Length - 2, 2) == "00")
            {
                return false;
            }

            _SetzeFrgg(frgg);
            return true;
        }

        private bool _GibtEsEinenGroessengangMitPunktNullNull()
        {
            return _FrggListe.Any(_EndetDerGroessengangAufPunktNullNull);
        }

        private bool _EndetDerGroessengangAufPunktNullNull(Frgg frgg)
        {
            // Applies to any origin; for example "12.00" passes and "12.50" fails. The length test
            // keeps Substring in range.
            if (frgg.frgg_gg.Length < 3
                || frgg.frgg_gg.Substring(frgg.frgg_gg.Length - 3, 3) != ".00")
            {
                return false;
            }

            _SetzeFrgg(frgg);
            return true;
        }

        private bool _GibtEsEinenGroessengangMitDerHerkunftFedas()
        {
            return _FrggListe.Any(_IstEsEinGroessengangMitHerkunftFedas);
        }

        /// <summary>
        /// Selects the first candidate in list order whose frgg_herkunft is 1.
        /// </summary>
        private bool _IstEsEinGroessengangMitHerkunftFedas(Frgg frgg)
        {
            if (frgg.frgg_herkunft != 1)
            {
                return false;
            }

            _SetzeFrgg(frgg);
            return true;
        }

        private void _NimmDenErstenMoeglichenGroessengang()
        {
            // The list is not empty here, because the first check in the chain returned on an
            // empty list.
            _SetzeFrgg(_FrggListe[0]);
        }
    }
}
