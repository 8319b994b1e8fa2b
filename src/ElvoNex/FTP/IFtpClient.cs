/*
 * Contract for fetching a server's files into a local folder.
 */
using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    public interface IFtpClient
    {
        FehlerObjekt Download(decimal edem, string verzeichnis, ServerParameter parameter, string task);
    }
}
