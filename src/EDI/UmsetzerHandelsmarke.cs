/*
 * Writes a trade mark into an article's base data. _SetzeUm checks that a first property exists,
 * has a name and is of kind Handelsmarke, and does nothing if any check fails. Otherwise it
 * fetches the trade mark record by the current property's name and copies its trademark field into
 * agru_trademark. _UebernehmeEigenschaft instead copies the current property's Id directly.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerHandelsmarke :
        UmsetzerStammdatenBasis<Trmk, ITrmkService>
    {
        private Trmk _Trmk;

        public UmsetzerHandelsmarke() :
            base(new TrmkImplementation())
        {
        }

        public UmsetzerHandelsmarke(ITrmkService trmkService) :
            base(trmkService)
        {
        }

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
            // Like the other converters without a memo entry, unmatched trade marks are not
            // recorded.
            throw new System.NotSupportedException();
        }

        protected override void _SetzeUm()
        {
            if (_PruefeParameter())
            {
                return;
            }

            _UebernehmeHandelsmarkeInDenArtikel();
        }

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Grunddaten.agru_trademark = _AktuelleEigenschaft.Id;
        }

        /// <summary>
        /// Returns true when the conversion should be skipped, not when the parameters are valid.
        /// </summary>
        private bool _PruefeParameter()
        {
            if (_Eigenschaften == null || _Eigenschaften.Count == 0)
            {
                return true;
            }

            if (_Eigenschaften[0] == null)
            {
                return true;
            }

            if (string.IsNullOrEmpty(_Eigenschaften[0].Bezeichnung))
            {
                return true;
            }

            if (_Eigenschaften[0].Eigenschaft !=
                Artikeleigenschaft.Handelsmarke)
            {
                return true;
            }

            return false;
        }

        private void _UebernehmeHandelsmarkeInDenArtikel()
        {
            // The checks read _Eigenschaften[0], while the lookup uses the current property's name
            // and passes an empty string as third argument.
            _Trmk = _Service.HoleHandelsmarke(
                ServerParameter, _AktuelleEigenschaft.Bezeichnung,
                string.Empty);

            _Artikel.Grunddaten.agru_trademark = _Trmk.trmk_trademark;
        }
    }
}
