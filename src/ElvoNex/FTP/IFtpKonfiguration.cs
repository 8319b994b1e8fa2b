using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Die Verbindungsdaten eines FTP-Servers und die Dateiendungen, die übertragen werden.
    /// </summary>
    public interface IFtpKonfiguration
    {
        string Server { get; }
        int Port { get; }
        string Benutzer { get; }
        string Passwort { get; }
        string Verzeichnis { get; }
        string Bildverzeichnis { get; }

        void ReadConfiguration(ServerParameter parameter, decimal edem);

        void SetzeDateiEndungen(string[] dateiEndungen);

        bool PasstDieDateiEndung(string dateiEndung);
    }
}
