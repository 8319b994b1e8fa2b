/*
 * Uploads the export files of a directory for the S24EXPORT format. Each .xml goes through
 * LadeDateiAufDenFtp, which moves the file and may delete it, and each .jpg goes through
 * LadeBildAufDenFtp, which only moves it. Subdirectories and other extensions are skipped.
 */
using System;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class Schuhe24VerzeichnisHochlader : VerzeichnisHochladerBasis, ISchuhe24VerzeichnisHochlader
    {
        public Schuhe24VerzeichnisHochlader()
        {
        }

        public Schuhe24VerzeichnisHochlader(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation) : base(verzeichnisBasisOperationen, dateiHochlader, edemImplementation) {}

        protected override void _SetzeEdemFormat()
        {
            _EdemFormat = "S24EXPORT";
        }

        protected override void _KopiereDateienAufDenFtpserver()
        {
            foreach (var dat in _Dateien)
            {
                if (_IstDasEinVerzeichnis(dat))
                    continue;

                try
                {
                    // Extensions are compared exactly and case-sensitively, so files ending in
                    // .XML or .JPG are not uploaded.
                    if (dat.Extension.Equals(".xml"))
                        _DateiHochlader.LadeDateiAufDenFtp(_Parameter, dat.FullName);

                    if (dat.Extension.Equals(".jpg"))
                        _DateiHochlader.LadeBildAufDenFtp(_Parameter, dat.FullName);
                }
                catch (Exception ex)
                {
                    // An exception ends the whole loop; errors the uploader only records in Fehler
                    // do not throw and let the loop go on.
                    LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, "Verzeichnishochlader");
                    break;
                }
            }
        }
    }
}
