/*
 * Extends the generic mail table service with one extra read that takes a processing-type byte
 * alongside the server parameters.
 */
using System.Collections.ObjectModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datendienst der Tabelle mail.
    /// </summary>
    public interface IMailService : IImplementation<Mail>
    {
        ObservableCollection<Mail> HoleAlleFuerVerarbeitungsart(ServerParameter serverParameter, byte verarbeitungsart);
    }
}
