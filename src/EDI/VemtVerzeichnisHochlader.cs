/*
 * Supplies the fixed format code "VEMT" to VerzeichnisHochladerBasis through the _SetzeEdemFormat
 * override. Both constructors pass their arguments to the base class unchanged and add nothing of
 * their own.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class VemtVerzeichnisHochlader : VerzeichnisHochladerBasis, IVemtVerzeichnisHochlader
    {
        public VemtVerzeichnisHochlader() : base()
        {   
        }

        public VemtVerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation)
        {
        } 

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "VEMT";
        }
    }
}
