/*
 * Invoice variant of the EDIFACT processing base. It points the importer at the invoice subfolder
 * and imports files that match IV*.ASC under Tasks.INVOIC. Downloading fetches mails into the
 * importer's transfer path and folder, then pulls files from the FTP server. The parameterless
 * constructor wires up the invoice data processor and the invoice Edem processor.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI.Edifact;

namespace Implementationen.EDI
{
  /// <summary>
  /// WCF service that imports invoice files. Exception details are not put into faults.
  /// </summary>
  [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class InvoicVerarbeiter : EdiFactVerarbeiterBasis
  {
    private readonly IMailVerarbeiter _MailVerarbeiter;

    public InvoicVerarbeiter()
      : base( new InvoicDatenVerarbeiter(), new InvoicEdemVerarbeiter() )
    {
      // The parameterless constructor creates its own mail processor. The other constructor takes
      // it as an argument.
      _MailVerarbeiter = new MailVerarbeiter();
    }

    public InvoicVerarbeiter( IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
                              IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider,
                              IMailVerarbeiter mailVerarbeiter )
      : base( verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider )
    {
      _MailVerarbeiter = mailVerarbeiter;
    }

    protected override void _SetzeImportierOrdner()
    {
      _VerzeichnisImportierer.Ordner = _EdifactPathProvider.ErmittleUnterordnerFuerInvoic();
    }

    public override FehlerObjekt Importiere( ServerParameter serverParameter )
    {
      // Only files whose names match IV*.ASC are imported.
      return _VerzeichnisImportierer.Importiere( serverParameter, "IV*.ASC", Tasks.INVOIC );
    }

    protected override FehlerObjekt _DateienRunterladen( ServerParameter serverParameter )
    {
      // Mails are fetched before the FTP download. Only the FTP step's FehlerObjekt is returned,
      // so the mail step's outcome is not part of the result.
      _MailVerarbeiter.RufeMailsVonServerAb( serverParameter, _VerzeichnisImportierer.TransferPfad, _VerzeichnisImportierer.Ordner );
      return _EdemVerarbeiter.RufeDateienVonFtpServerAb( serverParameter, Tasks.GetInvoic );
    }
  }
}
