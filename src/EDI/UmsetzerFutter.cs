/*
 * Converter for Futt master data. Only when exact matching is enabled and the service finds a
 * record with the property's Id is that Id stored in the variant's aaus_futter; otherwise the
 * article is untouched.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerFutter : UmsetzerStammdatenBasis<Futt, IFuttService>
    {
        #region Methoden

        public UmsetzerFutter()
            : base(new FuttImplementation()) {}

        public UmsetzerFutter(IFuttService service)
            : base(service) { }

        #endregion

        #region Hilfsmethoden

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert){}

        protected override void _SetzeUm(){}

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Ausfuehrung.aaus_futter = _AktuelleEigenschaft.Id;
        }

        #endregion
    }
}
