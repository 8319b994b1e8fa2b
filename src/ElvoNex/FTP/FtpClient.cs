/*
 * Fetches the matching files of one configured FTP server into a local folder and removes each
 * from the server once it has arrived. Download first reads the configuration for edem, then lists
 * the server folder, skips names whose extension or task does not fit, copies each remaining file
 * and then deletes it remotely. A failure for one file is recorded and the loop goes on with the
 * next. A failure while reading the configuration or listing ends the run with a single message.
 * Derived clients change the task filter through _PasstZumTask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Holt die Dateien eines FTP-Servers (edem), deren Endung zur Konfiguration passt, in ein
    /// lokales Verzeichnis und löscht sie danach auf dem Server. Eine Datei, die nicht geholt
    /// werden konnte, bleibt auf dem Server und wird als Fehler gemeldet.
    /// </summary>
    public class FtpClient : IFtpClient
    {
        private readonly IFtpKonfiguration _Konfiguration;
        private readonly IDateiBasisOperationen _DateiBasisOperationen;

        public FtpClient(IFtpKonfiguration konfiguration) : this(konfiguration, new DateiBasisOperationen())
        {
        }

        public FtpClient(IFtpKonfiguration konfiguration, IDateiBasisOperationen dateiBasisOperationen)
        {
            _Konfiguration = konfiguration;
            _DateiBasisOperationen = dateiBasisOperationen;
        }

        public FehlerObjekt Download(decimal edem, string verzeichnis, ServerParameter parameter, string task)
        {
            var fehler = new FehlerObjekt();
            try
            {
                // This must run before any request, because _Anfrage takes server, port and folder
                // from the configuration. A missing edem entry throws, and the outer catch turns
                // that into the server message.
                _Konfiguration.ReadConfiguration(parameter, edem);
                foreach (var datei in _ListeDateien())
                {
                    if (!_Konfiguration.PasstDieDateiEndung(Path.GetExtension(datei)) || !_PasstZumTask(datei, task))
                        continue;

                    var ziel = Path.Combine(verzeichnis, datei);
                    try
                    {
                        _HoleDatei(datei, ziel);
                        _Anfrage(datei, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
                    }
                    catch (Exception ausnahme)
                    {
                        // This catch also handles a failed remote delete. The copy just written is
                        // then removed, so the file stays only on the server and is fetched again
                        // on the next run.
                        if (_DateiBasisOperationen.ExistiertDieDatei(ziel))
                            _DateiBasisOperationen.DateiLoeschen(ziel);
                        fehler.Add($"Download von {datei} fehlgeschlagen: {ausnahme.Message}");
                    }
                }
            }
            catch (Exception ausnahme)
            {
                fehler.Add($"FTP-Server {edem}: {ausnahme.Message}");
            }
            return fehler;
        }

        /// <summary>
        /// Ein Task "Get&lt;Nachrichtenart&gt;[Auftraege]" holt nur die Dateien, deren Name die
        /// Nachrichtenart nennt (GetOrdrsp: *ORDRSP*, GetDesadv: *DESADV*), so dass ein Server mit
        /// beiden Arten jede in ihren Ordner liefert; ohne Task passt jede Datei.
        /// </summary>
        protected virtual bool _PasstZumTask(string datei, string task)
        {
            const string praefix = "Get";
            const string suffix = "Auftraege";
            // A task that is empty or does not start with "Get" (case-sensitive) filters nothing.
            if (string.IsNullOrEmpty(task) || !task.StartsWith(praefix, StringComparison.Ordinal))
                return true;

            // Example: "GetDesadvAuftraege" becomes "DesadvAuftraege" and then "Desadv", which
            // matches "lief_DESADV_01.txt" regardless of case. For "Get" or "GetAuftraege" the
            // name part is empty, and IndexOf of an empty string is 0, so every file passes.
            var nachrichtenart = task.Substring(praefix.Length);
            if (nachrichtenart.EndsWith(suffix, StringComparison.Ordinal))
                nachrichtenart = nachrichtenart.Substring(0, nachrichtenart.Length - suffix.Length);
            return datei.IndexOf(nachrichtenart, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private IList<string> _ListeDateien()
        {
            var dateien = new List<string>();
            // An empty file name makes the URL point at the configured folder itself.
            using (var antwort = _Anfrage(string.Empty, WebRequestMethods.Ftp.ListDirectory).GetResponse())
            using (var leser = new StreamReader(antwort.GetResponseStream()))
            {
                string zeile;
                while ((zeile = leser.ReadLine()) != null)
                {
                    // Blank lines are skipped, and Path.GetFileName drops any folder prefix the
                    // server puts in front of a name, so the same name serves for the local path
                    // and the later requests.
                    if (zeile.Trim().Length > 0)
                        dateien.Add(Path.GetFileName(zeile.Trim()));
                }
            }
            return dateien;
        }

        private void _HoleDatei(string datei, string ziel)
        {
            using (var antwort = _Anfrage(datei, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (var quelle = antwort.GetResponseStream())
            using (var datenstrom = File.Create(ziel))
            {
                quelle.CopyTo(datenstrom);
            }
        }

        private FtpWebRequest _Anfrage(string datei, string methode)
        {
            return FtpAnfrage.Erzeuge(_Konfiguration, _Konfiguration.Verzeichnis, datei, methode);
        }
    }
}
