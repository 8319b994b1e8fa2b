/*
 * WCF service class that imports EDIFACT order responses through the shared base class. It points
 * the directory importer at the OrdRsp subfolder, imports two file patterns, each under its own
 * task, and fetches files from the FTP server through the edem processor.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI.Edifact;

namespace Implementationen.EDI
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class OrdRspVerarbeiter : EdiFactVerarbeiterBasis
    {
        /// <summary>
        /// Supplies only the order-response data processor, leaving the other collaborators to the
        /// base constructor.
        /// </summary>
        public OrdRspVerarbeiter() : base(new OrdRspDatenVerarbeiter())
        {            
        }

        public OrdRspVerarbeiter(ElvoNex.Implementationen.Edifact.Import.IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter, IEdifactDatenVerarbeiter edifactDatenVerarbeiter, ElvoNex.Implementationen.Edifact.Import.IEdifactPathProvider edifactPathProvider) : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
            
        }

        protected override void _SetzeImportierOrdner()
        {
            _VerzeichnisImportierer.Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerOrdRsp();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public override FehlerObjekt Importiere(ServerParameter serverParameter)
        {
            // Both patterns are always imported; errors from the first import are combined with
            // those of the second instead of stopping it.
            var fehlerObjekt = _VerzeichnisImportierer.Importiere(serverParameter, "*ORDRSP_*.EDI", Tasks.OrderRespVerarbeitung);
            fehlerObjekt.AddRange(_VerzeichnisImportierer.Importiere(serverParameter, "*.ORDx", Tasks.OrderRispoVerarbeitung));

            return fehlerObjekt;
        }

        protected override FehlerObjekt _DateienRunterladen(ServerParameter serverParameter)
        {
            // Downloading is delegated completely, with the task selecting which files to fetch.
            return _EdemVerarbeiter.RufeDateienVonFtpServerAb(serverParameter, Tasks.GetOrdrsp);
        }
    }
}
