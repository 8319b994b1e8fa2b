using System.ServiceModel;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Fetches supplier mails from the mail server into local folders.
    /// </summary>
    public interface IMailVerarbeiter
    {
        /// <summary>
        /// Ruft die Mails vom Server ab.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        FehlerObjekt RufeMailsVonServerAb(ServerParameter serverParameter, string basispfad, string invpfad);
    }
}
