using System.ServiceModel;

namespace GlobaleDefinitionen.Edi
{
    /// <summary>
    /// Holt die EDI-Dateien der FTP-Server (edem) in die Transferverzeichnisse.
    /// </summary>
    [ServiceContract]
    public interface IEdemVerarbeiter
    {
        /// <summary>
        /// Lädt für jeden FTP-Server die Dateien des Tasks in dessen Unterordner und gibt die
        /// Fehler zurück.
        /// </summary>
        [OperationContract]
        FehlerObjekt RufeDateienVonFtpServerAb(ServerParameter serverParameter, Tasks task);
    }
}
