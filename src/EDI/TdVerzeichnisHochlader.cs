/*
 * Uploads only the .xml files of a directory for the TDSLSRPT format through LadeDateiAufDenFtp,
 * skipping subdirectories and every other extension.
 */
using System;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class TdVerzeichnisHochlader : VerzeichnisHochladerBasis, ITdVerzeichnisHochlader
    {
        public TdVerzeichnisHochlader()
        {
        }

        public TdVerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation) {}

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "TDSLSRPT";
        }

        protected override void _KopiereDateienAufDenFtpserver()
        {
            foreach (var dat in _Dateien)
            {
                if (_IstDasEinVerzeichnis(dat))
                    continue;

                try
                {
                    // The match is exact and case-sensitive, so a file ending in .XML is skipped.
                    if (dat.Extension.Equals(".xml"))
                        _DateiHochlader.LadeDateiAufDenFtp(_Parameter, dat.FullName);
                }
                catch (Exception ex)
                {
                    // An exception ends the loop for all remaining files; errors that the uploader
                    // only records in its Fehler do not stop it.
                    LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, "Verzeichnishochlader");
                    break;
                }
            }
        }
    }
}
