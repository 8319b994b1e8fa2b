/*
 * Supplies the fixed format code "SLSMON" to VerzeichnisHochladerBasis through the
 * _SetzeEdemFormat override. Both constructors pass their arguments to the base class unchanged
 * and add nothing of their own.
 */
using GlobaleDefinitionen;


namespace Implementationen.EDI
{
    public class ReportVerzeichnisHochlader : VerzeichnisHochladerBasis, IReportVerzeichnisHochlader
    {
        public ReportVerzeichnisHochlader() : base()
        {    
        }

        public ReportVerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation)
        {
        }

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "SLSMON";
        }
    }
}
