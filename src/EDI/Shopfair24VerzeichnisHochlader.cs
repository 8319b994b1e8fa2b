/*
 * Uploads a directory's export files for the SF24EXPORT format. XML files go through
 * LadeDateiAufDenFtp and JPG images through LadeBildAufDenFtp; subdirectories and any other
 * extension are skipped.
 */
using System;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class Shopfair24VerzeichnisHochlader : VerzeichnisHochladerBasis, IShopfair24VerzeichnisHochlader
    {
        public Shopfair24VerzeichnisHochlader()
        {
        }

        public Shopfair24VerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation) {}

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "SF24EXPORT";
        }

        protected override void _KopiereDateienAufDenFtpserver()
        {
            foreach (var dat in _Dateien)
            {
                if (_IstDasEinVerzeichnis(dat))
                    continue;

                try
                {
                    // The string comparison is exact and case-sensitive, so .XML or .JPG in upper
                    // case does not match either branch.
                    if (dat.Extension.Equals(".xml"))
                        _DateiHochlader.LadeDateiAufDenFtp(_Parameter, dat.FullName);

                    if (dat.Extension.Equals(".jpg"))
                        _DateiHochlader.LadeBildAufDenFtp(_Parameter, dat.FullName);
                    
                }
                catch (Exception ex)
                {
                    // Any thrown exception stops processing of the remaining files; failures
                    // reported only through the uploader's Fehler do not interrupt the loop.
                    LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, "Verzeichnishochlader");
                    break;
                }
            }
        }
    }
}
