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

        /// <summary>
        /// Wie ReadConfiguration(parameter, edem); Dateien und Bilder gehen in das Unterverzeichnis
        /// des Tasks (z. B. "sabu/Lieferinformationen").
        /// </summary>
        void ReadConfiguration(ServerParameter parameter, decimal edem, Tasks task);

        void SetzeDateiEndungen(string[] dateiEndungen);

        bool PasstDieDateiEndung(string dateiEndung);
    }
}
