/*
 * WCF service for order responses from the FTP servers of edem format FUN. The default constructor
 * pairs an OrdRspDatenVerarbeiter with an EdemVerarbeiterFuerFormat limited to "FUN". The
 * overrides download through the GetOrdrsp task, set the OrdRsp subfolder as import folder, and
 * import matching files under the OrderRespVerarbeitung task.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI.Edifact;

namespace Implementationen.EDI.FUN
{
    /// <summary>
    /// Die Auftragsbestätigungen der FTP-Server mit dem edem-Format FUN: holt die
    /// *ORDRSP_*.EDI-Dateien in den Ordner OrdRsp, liest sie ein und verarbeitet die offenen
    /// Bestätigungen wie der OrdRspVerarbeiter.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class FunOrdRspVerarbeiter : EdiFactVerarbeiterBasis
    {
        /// <summary>
        /// Format name passed to the edem downloader. If no edem entry carries it, the download
        /// reports an error and fetches nothing.
        /// </summary>
        private const string _EdemFormat = "FUN";

        public FunOrdRspVerarbeiter() : base(new OrdRspDatenVerarbeiter(), new EdemVerarbeiterFuerFormat(_EdemFormat))
        {
        }

        /// <summary>
        /// Injection constructor. The supplied edemVerarbeiter decides which FTP servers are used,
        /// so "FUN" applies only through the default constructor.
        /// </summary>
        public FunOrdRspVerarbeiter(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
            IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
            : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
        }

        protected override void _SetzeImportierOrdner()
        {
            _VerzeichnisImportierer.Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerOrdRsp();
        }

        /// <summary>
        /// Impersonation is allowed here, not required. Whether the call runs under the caller's
        /// identity depends on the service host's settings.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public override FehlerObjekt Importiere(ServerParameter serverParameter)
        {
            // Only files matching *ORDRSP_*.EDI in the import folder are read, so dispatch advice
            // files lying there are ignored by this call.
            return _VerzeichnisImportierer.Importiere(serverParameter, "*ORDRSP_*.EDI", Tasks.OrderRespVerarbeitung);
        }

        protected override FehlerObjekt _DateienRunterladen(ServerParameter serverParameter)
        {
            // The GetOrdrsp task is handed to the edem downloader together with the server
            // parameters.
            return _EdemVerarbeiter.RufeDateienVonFtpServerAb(serverParameter, Tasks.GetOrdrsp);
        }
    }
}
