using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Liefert die gespeicherten Verbindungsdaten eines FTP-Servers.
    /// </summary>
    public interface IFtpConfigurationManager
    {
        Edem HoleKonfiguration(ServerParameter parameter, decimal edem);
    }
}
