/*
 * Handles a size list made of one repeated value. The filter asks for origin 1, a print size equal
 * to that value and frgg_gg equal to the constant _Frgg, and the first record found becomes the
 * range. IstGgErmittlungMoeglich allows this path only when exactly one distinct size is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerNurMinus : GgErmittlerBasis, IGgErmittlerNurMinus
    {
        private const string _Frgg = "99.90M";
        protected override void _ErstelleFilter()
        {
            _AnzahlGroessen = _Groessenliste.Count;
            // First throws InvalidOperationException on an empty list, so this relies on at least
            // one size being present.
            var groesse = _Groessenliste.First();
            _Filter = new List<Filterkriterium> {  
                new Filterkriterium{ Filtertyp= Filtertyp.Einfach, Operator= Operator.Gleich, Tabellenfeld= "frgg_herkunft", Wert= 1}, 
                new Filterkriterium{ Filtertyp= Filtertyp.Einfach, Operator= Operator.Gleich, Wert= groesse, Tabellenfeld= "frgg_druckgroesse"}, 
                new Filterkriterium{ Filtertyp= Filtertyp.Einfach, Operator= Operator.Gleich, Wert= _Frgg, Tabellenfeld= "frgg_gg"} 
            };
        }

        /// <summary>
        /// wgruEas is ignored. For example, ["M", "M"] gives one distinct value and returns true,
        /// while an empty list gives zero and returns false.
        /// </summary>
        public override bool IstGgErmittlungMoeglich(string wgruEas)
        {
            var groessenMenge = _Groessenliste.Distinct();
            return groessenMenge.Count() == 1;
        }

        protected override void _ErmittleGroessengang()
        {
            if (_WurdeKeinGroessengangGefunden()) return;

            // Takes the first record in list order, with no further ranking.
            _SetzeFrgg(_FrggListe.First());
        }

        private bool _WurdeKeinGroessengangGefunden()
        {
            return _FrggListe == null || _FrggListe.Count == 0;
        }
    }
}
