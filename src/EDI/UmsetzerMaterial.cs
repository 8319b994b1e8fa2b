/*
 * Maps the single material property of an incoming article onto its material fields. _SetzeUm
 * copies the property's Id and designation into the article attributes. It then asks the Kums
 * property determiner for a key, using the designation and the supplier key, and looks that key up
 * in the Matr table through the service. A hit with a non-empty designation supplies aaus_matr;
 * otherwise the supplier's default material is used and the property text is recorded as
 * unassigned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{

    public class UmsetzerMaterial : UmsetzerStammdatenBasis<Matr,IMatrService>
    {
        /// <summary>
        /// Result of the latest table lookup; it is reset to null on every _SetzeUm call so a match
        /// from an earlier article is not reused.
        /// </summary>
        private Matr _Mat;
        private readonly IEigenschaftsErmittlerKums _EigenschaftsErmittlerKums;

        public UmsetzerMaterial()
            : this(new MatrImplementation(), new EigenschaftsErmittlerKums())
        {
        }

        public UmsetzerMaterial(IMatrService matrImplementation, IEigenschaftsErmittlerKums eigenschaftsErmittlerKums)
            : base(matrImplementation)
        {
            _EigenschaftsErmittlerKums = eigenschaftsErmittlerKums;
        }

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Forwards to the base overload, using the resource text stored under "Material" as
            // the category label.
            _NichtZugeordneteEigenschaftenMerken(_Resourcen["Material"], wert);
        }

        protected override void _SetzeUm()
        {
            _PruefeEigenschaften();
            _SetzeAttribute(_Artikel);
            // An empty or null key skips the table lookup and falls through to the default branch.
            string key = _EigenschaftsErmittlerKums.ErmittleSchluesselUeberBezeichnungFuer(ServerParameter, _Eigenschaften[0],
                _Artikel.Grunddaten.agru_key_lief_gh);
            _Mat = null;
            if (!String.IsNullOrEmpty(key))
            {
                _Mat = _HoleMaterialAusMatrTabelle(key);
            }
            // A record without a designation counts as no match.
            if (_Mat != null && !string.IsNullOrEmpty(_Mat.matr_bez))
            {
                _Artikel.Ausfuehrung.aaus_matr = _Mat.matr_matr;
            }
            else
            {
                _Artikel.Ausfuehrung.aaus_matr = _SucheDefaultWertInLieferantenEinstellungen();
                // Builds "Id Bezeichnung" from whichever parts are present: Id "M12" with
                // designation "Leder" gives "M12 Leder", and the designation alone gives "Leder"
                // after trimming.
                var nichtZugeordnet = string.Empty;
                if (!string.IsNullOrEmpty(_Eigenschaften[0].Id))
                {
                    nichtZugeordnet += _Eigenschaften[0].Id;
                }
                if (!string.IsNullOrEmpty(_Eigenschaften[0].Bezeichnung))
                {
                    nichtZugeordnet += " " + _Eigenschaften[0].Bezeichnung;
                }
                _NichtZugeordneteEigenschaftenMerken(string.Format(nichtZugeordnet.Trim()));
            }
        }

        protected override void _UebernehmeEigenschaft()
        {
            // Writes the property directly, bypassing the key lookup and the table.
            _Artikel.Ausfuehrung.aaus_matr = _AktuelleEigenschaft.Id;
            _Artikel.Attribute.attr_matr_id = _AktuelleEigenschaft.Id;
            _Artikel.Attribute.attr_matr_bez = _AktuelleEigenschaft.Bezeichnung;
        }

        private void _PruefeEigenschaften()
        {
            if (_Eigenschaften.Count > 1)
            {
                throw new InvalidDataException("Es wird nur eine Eigenschaft erwartet.");
            }
        }

        private void _SetzeAttribute(Artikel artikel)
        {
            artikel.Attribute.attr_matr_bez = _Eigenschaften[0].Bezeichnung;
            artikel.Attribute.attr_matr_id = _Eigenschaften[0].Id;
        }

        private string _SucheDefaultWertInLieferantenEinstellungen()
        {
            // A width of zero for the material field yields null instead of the supplier's default
            // material.
            int index = _Eigenschaften[0].ArtikelnummerVerwalter.ErmittleEigenschaftsbreiteFuer(Artikeleigenschaft.Material);
            return index != 0 ? _Eigenschaften[0].Lieferanteneinstellungen.lein_default_matr : null;
        }

        private Matr _HoleMaterialAusMatrTabelle(string key)
        {
            // SingleOrDefault returns null when nothing matches and throws if the filter finds
            // more than one record.
            return
                _Service.HoleAlleFuerFilter(ServerParameter, _ErstelleFilter(key, "matr_matr"))
                    .SingleOrDefault();
        }

        /// <summary>
        /// The second argument becomes the compared table field of the single equality criterion.
        /// </summary>
        private static List<Filterkriterium> _ErstelleFilter(string key, string tabelle)
        {
            var filterkriterium = new Filterkriterium
            {
                Filtertyp = Filtertyp.Vergleich,
                Operator = Operator.Gleich,
                Tabellenfeld = tabelle,
                Wert = key
            };
            var filter = new List<Filterkriterium>() { filterkriterium };
            return filter;
        }



    }
}
