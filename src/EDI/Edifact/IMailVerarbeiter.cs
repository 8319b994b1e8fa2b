using System.ServiceModel;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Fetches supplier mails from the mail server into local folders.
    /// </summary>
    [ServiceContract]
    public interface IMailVerarbeiter
    {
        /// <summary>
        /// Ruft die Mails vom Server ab.
        /// </summary>
        [OperationContract]
        FehlerObjekt RufeMailsVonServerAb(ServerParameter serverParameter, string basispfad, string invpfad);
    }
}
