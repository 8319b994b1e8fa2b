/*
 * Holds the connection data of one FTP server, loaded from the configuration manager, and leaves
 * extension matching to derived classes through the shared _DateiEndungen list. The overload with
 * a task first does the plain read and then appends the task as a subfolder to both folders. The
 * properties keep the values of the last successful read, so an instance serves one server at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Liest die Verbindungsdaten über den Configuration-Manager. Ableitungen bestimmen, welche
    /// Dateiendungen passen.
    /// </summary>
    public abstract class FtpKonfigurationBasis : IFtpKonfiguration
    {
        private readonly IFtpConfigurationManager _ConfigurationManager;
        /// <summary>
        /// This starts empty. SetzeDateiEndungen replaces the whole list and turns null into an
        /// empty list.
        /// </summary>
        protected List<string> _DateiEndungen = new List<string>();

        protected FtpKonfigurationBasis(IFtpConfigurationManager configurationManager)
        {
            _ConfigurationManager = configurationManager;
        }

        public string Server { get; private set; }
        public int Port { get; private set; }
        public string Benutzer { get; private set; }
        public string Passwort { get; private set; }
        public string Verzeichnis { get; private set; }
        public string Bildverzeichnis { get; private set; }

        public void ReadConfiguration(ServerParameter parameter, decimal edem)
        {
            var konfiguration = _ConfigurationManager.HoleKonfiguration(parameter, edem);
            // A missing entry throws before any assignment, so the properties keep their previous
            // values.
            if (konfiguration == null)
                throw new InvalidOperationException($"Kein FTP-Server edem {edem} für Mandant {parameter.Mandant}.");

            Server = konfiguration.edem_server;
            Port = konfiguration.edem_port;
            Benutzer = konfiguration.edem_benutzer;
            Passwort = konfiguration.edem_passwort;
            // A null folder becomes empty. An empty image folder falls back to the main folder, so
            // edem_verzeichnis "in" with no image folder gives Bildverzeichnis "in".
            Verzeichnis = konfiguration.edem_verzeichnis ?? string.Empty;
            Bildverzeichnis = string.IsNullOrEmpty(konfiguration.edem_bildverzeichnis) ? Verzeichnis : konfiguration.edem_bildverzeichnis;
        }

        public void ReadConfiguration(ServerParameter parameter, decimal edem, Tasks task)
        {
            ReadConfiguration(parameter, edem);
            // Example: folder "sabu/" and task Lieferinformationen give
            // "sabu/Lieferinformationen". An empty folder gives just the task name. After the
            // fallback above, both folders often end in the same subfolder.
            Verzeichnis = _UnterverzeichnisFuer(Verzeichnis, task);
            Bildverzeichnis = _UnterverzeichnisFuer(Bildverzeichnis, task);
        }

        private static string _UnterverzeichnisFuer(string verzeichnis, Tasks task)
        {
            return string.IsNullOrEmpty(verzeichnis) ? task.ToString() : verzeichnis.TrimEnd('/') + "/" + task;
        }

        public void SetzeDateiEndungen(string[] dateiEndungen)
        {
            _DateiEndungen = (dateiEndungen ?? new string[0]).ToList();
        }

        public abstract bool PasstDieDateiEndung(string dateiEndung);
    }
}
