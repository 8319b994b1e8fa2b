/*
 * Builds the single FTP request that each download, delete, list, upload or rename call needs,
 * from the stored connection data.
 */
using System.Net;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Baut eine FTP-Anfrage an den konfigurierten Server (passiv, binär).
    /// </summary>
    internal static class FtpAnfrage
    {
        public static FtpWebRequest Erzeuge(IFtpKonfiguration konfiguration, string verzeichnis, string datei, string methode)
        {
            var pfad = string.IsNullOrEmpty(verzeichnis) ? string.Empty : verzeichnis.Trim('/') + "/";
            var anfrage = (FtpWebRequest)WebRequest.Create($"ftp://{konfiguration.Server}:{konfiguration.Port}/{pfad}{datei}");
            anfrage.Method = methode;
            anfrage.Credentials = new NetworkCredential(konfiguration.Benutzer, konfiguration.Passwort);
            anfrage.UsePassive = true;
            anfrage.UseBinary = true;
            // The connection is closed after each request rather than reused.
            anfrage.KeepAlive = false;
            return anfrage;
        }
    }
}
