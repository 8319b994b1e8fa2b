/*
 * Handles the TD import over FTP. Verarbeite looks up the transfer entries for the TDIMPORT
 * format. The base class then downloads .XML files into a TdImport subfolder and hands each file
 * to ITdDateiImportierer. Failures are returned as a FehlerObjekt instead of being thrown.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using ElvoNex;
using ElvoNex.FTP;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    [AspNetCompatibilityRequirements(
        RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class TdImportVerarbeiter : VerarbeiterBasis, ITdImportVerarbeiter
    {
        private readonly ITdDateiImportierer _TdDateiImportierer;

        /// <summary>
        /// The parameterless constructor creates the FTP configuration; the next one builds every
        /// other collaborator around a given configuration.
        /// </summary>
        public TdImportVerarbeiter() : this(new EDI.EdemFtpServerKonfiguration())
        {
        }

        public TdImportVerarbeiter(IFtpKonfiguration ftpKonfiguration)
            : this(new VerzeichnisBasisOperationen(), new EdemImplementation(), new OptiImplementation(), ftpKonfiguration,
                new FtpClient(ftpKonfiguration), new TdDateiImportierer(), new DateiBasisOperationen())
        {
        }
        

        public TdImportVerarbeiter(IVerzeichnisBasisOperationen verzeichnisBasisOperationen,
            IEdemService edemService, IOptiService optiService,
            IFtpKonfiguration ftpKonfiguration, IFtpClient ftpClient, ITdDateiImportierer tdDateiImportierer, IDateiBasisOperationen dateiBasisOperationen)
            : base(verzeichnisBasisOperationen, edemService, optiService, ftpKonfiguration, ftpClient, dateiBasisOperationen)
        {
            _TdDateiImportierer = tdDateiImportierer;

            // Must be upper case, because the base class compares upper-cased file extensions with
            // this value.
            _DateiEndung = ".XML";
            _Verarbeiter = "TdImportVerarbeiter";
            // Appended to the configured base path, giving the folder that files are downloaded to
            // and read from.
            _ZielVerzeichnis = "TdImport\\";
        }

        public FehlerObjekt Verarbeite(ServerParameter serverParameter)
        {
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info,
                "Der TdImport wird gestartet.",
                serverParameter.UserId,
                _Verarbeiter);

            try
            {
                // A missing EDEM entry is only logged by the base class, so that case also returns
                // an empty error object.
                _ErmittleEdemDatenUndVerarbeite(serverParameter, "TDIMPORT");
            }
            catch (Exception ex)
            {
                // Any exception that escapes the download and import steps becomes an error object
                // carrying its full text.
                return new FehlerObjekt(ex.ToString(), "TdImportVerarbeiter");
            }

            return new FehlerObjekt();
        }

        protected override void _ImportiereDatei(FileSystemInfo datei)
        {
            try
            {
                // A failing file is logged and skipped, so the remaining files are still imported.
                _TdDateiImportierer.Importiere(_ServerParameter, datei.FullName);
            }
            catch (Exception ex)
            {
                LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "IPOS");
            }
        }


        /// <summary>
        /// Left empty, so downloaded files keep their names instead of getting the time stamp the
        /// base class would append.
        /// </summary>
        protected override void _BenenneDieDateienUm()
        {
        }
    }
}
