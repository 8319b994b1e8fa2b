/*
 * Specializes the EDIFACT processing base for despatch advices. It points the directory importer
 * at the despatch-advice subfolder, imports files matching *DESADV_*.EDI under
 * Tasks.IposAvisImport, and fetches files through RufeDateienVonFtpServerAb for Tasks.GetDesadv.
 * The default constructor pairs the base's default importer, handler and path provider with a
 * DesAdvDatenVerarbeiter.
 */
namespace Implementationen.EDI
{
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using ElvoNex.Implementationen.Edifact.Import;

    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Edi;

    using Implementationen.EDI.Edifact;

    /// <summary>
    /// Exception details do not go into faults sent to WCF clients.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DesAdvVerarbeiter : EdiFactVerarbeiterBasis
    {
        #region Constructors

        public DesAdvVerarbeiter() : base(new DesAdvDatenVerarbeiter())
        {
        }

        public DesAdvVerarbeiter(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
                                 IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
            : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
        }

        #endregion

        #region Methods

        protected override void _SetzeImportierOrdner()
        {
            _VerzeichnisImportierer.Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerDesAdv();
        }

        /// <summary>
        /// Imports from the folder that _SetzeImportierOrdner set, which is why the base class sets
        /// the folder before calling this method.
        /// </summary>
        public override FehlerObjekt Importiere(ServerParameter serverParameter)
        {
            return _VerzeichnisImportierer.Importiere(serverParameter, "*DESADV_*.EDI", Tasks.IposAvisImport);
        }

        protected override FehlerObjekt _DateienRunterladen(ServerParameter serverParameter)
        {
            return _EdemVerarbeiter.RufeDateienVonFtpServerAb(serverParameter, Tasks.GetDesadv);
        }

        #endregion
    }
}
