/*
 * Converts a single width property on an imported article. _SetzeUm rejects more than one property
 * and stores the article. It then writes the property's Id and name into the article attributes.
 * Finally it resolves a key through the property resolver, using the supplier key
 * agru_key_lief_gh, and looks up the matching width row. If the key is empty or no row matches,
 * the width stays unset and the property is recorded as unmatched under the localized "Weite"
 * label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI
{
    public class UmsetzerWeite : UmsetzerStammdatenBasis<Weit,IWeitService>
    {
        private readonly IEigenschaftsErmittlerKums _EigenschaftsErmittlerKums;

        public UmsetzerWeite() : this(new WeitImplementation(), new EigenschaftsErmittlerKums())
        {
        }

        public UmsetzerWeite(IWeitService weitImplementation, IEigenschaftsErmittlerKums eigenschaftsErmittlerKums) : base(weitImplementation)
        {
            _EigenschaftsErmittlerKums = eigenschaftsErmittlerKums;
        }

        protected void _NichtZugeordneteEigenschaftenMerken(Umsetzungseigenschaft eigenschaft)
        {
            string wert = string.Empty;

            // The recorded text is built from the first property: its Id, then a space and its
            // name. For example, Id "W1" with an empty name gives "W1", and an empty Id with the
            // name "Breit" gives "Breit" after trimming.
            if (!string.IsNullOrEmpty(_Eigenschaften[0].Id))
                wert += _Eigenschaften[0].Id;

            if (!string.IsNullOrEmpty(_Eigenschaften[0].Bezeichnung))
                wert += " " + _Eigenschaften[0].Bezeichnung;

            _NichtZugeordneteEigenschaftenMerken(wert.Trim());
        }

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            _NichtZugeordneteEigenschaftenMerken(_Resourcen["Weite"], wert);
        }

        protected override void _SetzeUm()
        {
            // The count check runs first, so an article with several width properties fails before
            // any field is written.
            _PrueferEigenschaften();
            _UebernehmeArtikel(_Artikel);
            _SetzeAttribute();
            _SetzeAusfuehrung();
        }

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Attribute.attr_weite_id = _AktuelleEigenschaft.Id;
            _Artikel.Ausfuehrung.aaus_weite = _AktuelleEigenschaft.Id;
        }


        private void _UebernehmeArtikel(Artikel artikel)
        {
            _Artikel = artikel;
        }

        private void _PrueferEigenschaften()
        {
            if (_Eigenschaften.Count > 1)
                throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet.");
        }

        private void _SetzeAttribute()
        {
            // The Id is cut to 6 characters and the name to 50 before they are stored.
            _Artikel.Attribute.attr_weite_id = _Eigenschaften[0].Id.KuerzeAuf(6);
            _Artikel.Attribute.attr_weite_bez = _Eigenschaften[0].Bezeichnung.KuerzeAuf(50);
        }

        private void _SetzeAusfuehrung()
        {
            var key = _EigenschaftsErmittlerKums.ErmittleSchluesselUeberBezeichnungFuer(ServerParameter, _Eigenschaften[0], _Artikel.Grunddaten.agru_key_lief_gh);
            // An unresolved key records the property and leaves aaus_weite as it was.
            if (string.IsNullOrEmpty(key))
            {
                _NichtZugeordneteEigenschaftenMerken(_Eigenschaften[0]);
                return;
            }
            var ergebnis = _HoleWeiteAusTabelle(key);

            if (ergebnis == null)
            {
                _NichtZugeordneteEigenschaftenMerken(_Eigenschaften[0]);
                return;
            }
            // The execution width is taken from the table row rather than from the resolved key.
            _Artikel.Ausfuehrung.aaus_weite = ergebnis.weit_weite;
        }

        private Weit _HoleWeiteAusTabelle(string key)
        {
            return
                _Service.HoleAlleFuerFilter(ServerParameter, _ErstelleFilter(key, "weit_weite")).SingleOrDefault();
        }

        /// <summary>
        /// Builds a single equality filter. The second argument is the column name compared against
        /// the key.
        /// </summary>
        private static List<Filterkriterium> _ErstelleFilter(string key, string tabelle)
        {
            var filter = new Filterkriterium()
            {
                Filtertyp = Filtertyp.And,
                Operator = Operator.Gleich,
                Tabellenfeld = tabelle,
                Wert = key
            };
            return new List<Filterkriterium>() { filter };
        }
    }
}
