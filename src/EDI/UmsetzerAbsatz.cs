/*
 * Copies the Id of the current property into the article's aaus_absa field; the other two
 * overridden hooks do nothing.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerAbsatz : UmsetzerStammdatenBasis<Absa, IAbsaService>
    {
        public UmsetzerAbsatz() : base(new Implementationen.AbsaImplementation()) {
        }

        public UmsetzerAbsatz(IAbsaService service)
            : base(service)
        {
        }

        protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
        {
        }

        protected override void _SetzeUm()
        {
        }

        protected override void _UebernehmeEigenschaft()
        {
            _Artikel.Ausfuehrung.aaus_absa = _AktuelleEigenschaft.Id;
        }
    }
}
