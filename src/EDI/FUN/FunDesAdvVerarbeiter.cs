/*
 * WCF service for dispatch advices from the FTP servers of edem format FUN. The default
 * constructor pairs a DesAdvDatenVerarbeiter with an EdemVerarbeiterFuerFormat limited to "FUN".
 * The overrides download through the GetDesadv task, point the directory importer at the DesAdv
 * subfolder, and import matching files under the IposAvisImport task.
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
    /// Die Lieferavise der FTP-Server mit dem edem-Format FUN: holt die *DESADV_*.EDI-Dateien in
    /// den Ordner DesAdv, liest sie ein und gleicht die offenen Avise wie der DesAdvVerarbeiter
    /// mit den Aufträgen ab.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class FunDesAdvVerarbeiter : EdiFactVerarbeiterBasis
    {
        /// <summary>
        /// Format name that the edem downloader filters server entries by. If no edem entry has
        /// this format, EdemVerarbeiterFuerFormat records an error instead of downloading.
        /// </summary>
        private const string _EdemFormat = "FUN";

        public FunDesAdvVerarbeiter() : base(new DesAdvDatenVerarbeiter(), new EdemVerarbeiterFuerFormat(_EdemFormat))
        {
        }

        /// <summary>
        /// Injection constructor. With it, the format filter is whatever the supplied
        /// edemVerarbeiter uses, not necessarily "FUN".
        /// </summary>
        public FunDesAdvVerarbeiter(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
            IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
            : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
        }

        protected override void _SetzeImportierOrdner()
        {
            _VerzeichnisImportierer.Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerDesAdv();
        }

        public override FehlerObjekt Importiere(ServerParameter serverParameter)
        {
            // The wildcard limits this import to DESADV files in the import folder. Files of other
            // message types in the same folder are not picked up by this call.
            return _VerzeichnisImportierer.Importiere(serverParameter, "*DESADV_*.EDI", Tasks.IposAvisImport);
        }

        protected override FehlerObjekt _DateienRunterladen(ServerParameter serverParameter)
        {
            return _EdemVerarbeiter.RufeDateienVonFtpServerAb(serverParameter, Tasks.GetDesadv);
        }
    }
}
