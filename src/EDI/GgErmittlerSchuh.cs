/*
 * Picks a size range for shoe articles. The filter combines origin value 4 with one print-size
 * criterion per incoming size, built by a virtual hook that subclasses override. If no records are
 * found, nothing is set, and a single record is taken as is. Otherwise the records are sorted by
 * frgg_gg and the last one is taken when the AppSettings key "Land" equals "NL", or the first one
 * in every other case.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerSchuh : GgErmittlerBasis, IGgErmittlerSchuh
    {

        public GgErmittlerSchuh() : this(new FrggImplementation())
        {
        }

        public GgErmittlerSchuh(IFrggService frggService)
            : base(frggService)
        {
            // Also stores the service in the inherited _FrggService field.
            _FrggService = frggService;
        }

        protected override void _ErstelleFilter()
        {
            _AnzahlGroessen = _Groessenliste.Count;
            var listFilter = _Groessenliste.Select(_ErstelleFilterkriteriumFuer).ToList();
            _Filter = new List<Filterkriterium>
                         {
                             new Filterkriterium
                                 {
                                     Filtertyp = Filtertyp.Einfach,
                                     Operator = Operator.Gleich,
                                     Tabellenfeld = "frgg_herkunft",
                                     Wert = 4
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
        /// Default mapping of a size to an equality criterion on frgg_druckgroesse. Subclasses
        /// override it to normalise separators.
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

        protected override void _ErmittleGroessengang()
        {
            if (_WurdeKeinMoeglicherSchuhGroessengangGefunden()) return;
            if (_WurdeGenauEinGroessengangGefunden()) return;

            _NimmDenKorrektenGroessengang();
        }

        private bool _WurdeGenauEinGroessengangGefunden()
        {
            if (_FrggListe.Count != 1) return false;

            _SetzeFrgg(_FrggListe.First());
            return true;
        }

        private void _NimmDenKorrektenGroessengang()
        {
            // The comparison is ordinal and case-sensitive, so only the exact value "NL" chooses
            // the last entry.
            if (ConfigurationManager.AppSettings["Land"] != null && ConfigurationManager.AppSettings["Land"] == "NL")
            {
                // OrderBy on strings uses the default culture-aware comparer, not numeric order.
                // For example, "10" sorts before "9", so with "9" and "10" present "9" is the last
                // entry.
                _SetzeFrgg(_FrggListe.OrderBy(x => x.frgg_gg).Last());
            }
            else
            {
                _SetzeFrgg(_FrggListe.OrderBy(x => x.frgg_gg).First());
            }
        }

        /// <summary>
        /// Only checks that a merchandise group was supplied. The size list is not examined.
        /// </summary>
        public override bool IstGgErmittlungMoeglich(string wgruEas)
        {
            return !String.IsNullOrEmpty(wgruEas);
        }

        private bool _WurdeKeinMoeglicherSchuhGroessengangGefunden()
        {
            return _FrggListe == null || _FrggListe.Count == 0;
        }
    }
}
