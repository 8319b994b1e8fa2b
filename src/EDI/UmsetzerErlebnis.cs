/*
 * Converter for Erle master data. When exact matching is enabled and the service finds a record
 * with the property's Id, that Id is written to agru_erlebnis; in every other case nothing
 * changes.
 */
using GlobaleDefinitionen;
using Implementationen.EDI;

namespace Implementationen.EDI
{
    public class UmsetzerErlebnis : UmsetzerStammdatenBasis<Erle, IErleService>
    {
        #region Methoden

        public UmsetzerErlebnis()
            : base(new ErleImplementation())
        {}

        public UmsetzerErlebnis(IErleService service)
            : base(service)
        {}

        #endregion

        #region Hilfsmethoden

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert){}

        protected override void _SetzeUm(){}

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Grunddaten.agru_erlebnis = _AktuelleEigenschaft.Id;
        }

        #endregion
    }
}
