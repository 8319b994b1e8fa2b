/*
 * Looks up a condition group by the text of the single EDI property and writes the group's key and
 * discount into the article. In validates the article, requires exactly one property and clears
 * the previous lookup result. It stops quietly when the property's Id is empty. Otherwise it
 * queries for a kond_bez equal to that Id, keeps the first hit, and throws if nothing usable was
 * found.
 */
using System;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Kapselt die Umsetzung der Konditionsgruppe
    /// </summary>
    public class UmsetzerKonditionsgruppe : UmsetzerBasis<Artikel>
    {
        private readonly IKondService _KondService;
        private Artikel _Artikel;
        private Kond _Kond;

        public UmsetzerKonditionsgruppe() : this(new KondImplementation())
        {
        }

        public UmsetzerKonditionsgruppe(IKondService kondService)
        {
            _KondService = kondService;
        }

        public override void In(Artikel artikel)
        {
            _BereiteDieUmsetzungVor(artikel);
            // An empty Id leaves the article untouched and skips the database lookup, whereas a
            // non-empty Id that matches nothing throws later.
            if (_EigenschaftIstUngueltig())
            {
                return;
            }

            _SucheKonditionsgruppeInDatenbank();
            _TrageKonditionsgruppeBeimArtikelEin();
        }

        private void _BereiteDieUmsetzungVor(Artikel artikel)
        {
            _PruefeArtikel(artikel);
            _PruefeGesetzteEigenschaften();
            _SetzeAusgangszustand();
        }

        /// <summary>
        /// Stellt sicher, dass der uebergebene Artikel nicht null ist
        /// </summary>
        /// <param name="artikel">der zu pruefende Artikel</param>
        private void _PruefeArtikel(Artikel artikel)
        {
            if (artikel == null)
            {
                throw new ArgumentNullException("artikel");
            }
            _Artikel = artikel;
        }

        private void _PruefeGesetzteEigenschaften()
        {
            // Zero properties and a null first entry both count as missing and throw
            // InvalidDataException.
            if (_Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
            {
                throw new System.IO.InvalidDataException("Eigenschaft nicht gefunden");
            }
            // Two or more properties also throw, because every later step reads only index 0.
            if (_Eigenschaften.Count > 1)
            {
                throw new System.IO.InvalidDataException("Es wird nur eine Eigenschaft erwartet");
            }
        }

        private bool _EigenschaftIstUngueltig()
        {
            return string.IsNullOrEmpty(_Eigenschaften[0].Id);
        }

        private void _SetzeAusgangszustand()
        {
            // The previous result must be cleared because the instance can be reused. Without
            // this, a group found for an earlier article would be written when the new lookup
            // returns nothing.
            _Kond = null;
        }

        /// <summary>
        /// Ermittelt aus der Datenbank die Konditionsgruppe
        /// </summary>
        private void _SucheKonditionsgruppeInDatenbank()
        {
            var kondErgebnis = _KondService.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterien());
            if (kondErgebnis != null && kondErgebnis.Any())
            {
                // When several rows share the same kond_bez, the first row returned by the service
                // wins.
                _Kond = kondErgebnis.FirstOrDefault();
            }
        }

        /// <summary>
        /// Erstellt die Filterkriterien anhand derer die Konditionsgruppe gesucht wird
        /// </summary>
        /// <returns>Fuer die Suche relevanten Filterkriterien</returns>
        private System.Collections.Generic.List<Filterkriterium> _ErstelleFilterkriterien()
        {
            return new System.Collections.Generic.List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Vergleichsfilter,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "kond_bez",
                    Wert = _Eigenschaften[0].Id
                }
            };
        }

        /// <summary>
        /// Traegt die fuer den Artikel ermittelte Konditionsgruppe ein
        /// </summary>
        private void _TrageKonditionsgruppeBeimArtikelEin()
        {
            // Umsetzung ist fehlgeschlagen
            if (_Kond == null || _Kond.kond_kond == null)
            {
                // A match whose kond_kond is null is treated the same as no match at all.
                throw new System.IO.InvalidDataException("UmsetzerKonditionsgruppe - Es konnte keine Konditionsgruppe ermittelt werden für: " + _Eigenschaften[0].Id);
            }

            // The key goes into the article's attributes, and kond_rabatt becomes the article's
            // condition-group percentage.
            _Artikel.Attribute.attr_key_kond = _Kond.kond_key_kond;
            _Artikel.KonditionsgruppenProzent = _Kond.kond_rabatt;
        }
    }
}
