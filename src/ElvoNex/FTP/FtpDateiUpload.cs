/*
 * Uploads a local file to the configured FTP folder or image folder, optionally under a temporary
 * name that is renamed afterwards. Upload and UploadBild differ only in the target folder. Neither
 * uses edem, so the configuration must already be read for the right server. Every failure is
 * logged and returned as one message, and success returns an empty FehlerObjekt.
 */
using System;
using System.IO;
using System.Net;
using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Lädt eine Datei in das Verzeichnis (Bilder in das Bildverzeichnis) des konfigurierten
    /// FTP-Servers. Die Konfiguration muss vorher gelesen sein.
    /// </summary>
    public class FtpDateiUpload : IFtpDateiUpload
    {
        private readonly IFtpKonfiguration _Konfiguration;

        public FtpDateiUpload(IFtpKonfiguration konfiguration)
        {
            _Konfiguration = konfiguration;
        }

        public FehlerObjekt Upload(string dateiname, string quellVerzeichnis, decimal edem, ServerParameter parameter)
        {
            return _LadeHoch(dateiname, quellVerzeichnis, _Konfiguration.Verzeichnis, parameter);
        }

        public FehlerObjekt UploadBild(string dateiname, string quellVerzeichnis, decimal edem, ServerParameter parameter)
        {
            return _LadeHoch(dateiname, quellVerzeichnis, _Konfiguration.Bildverzeichnis, parameter);
        }

        /// <summary>Der Name, unter dem die Datei übertragen wird; weicht er ab, wird sie danach umbenannt.</summary>
        protected virtual string _Uebertragungsname(string dateiname)
        {
            // The base keeps the name, so _LadeHoch does no rename.
            return dateiname;
        }

        private FehlerObjekt _LadeHoch(string dateiname, string quellVerzeichnis, string zielVerzeichnis, ServerParameter parameter)
        {
            try
            {
                var uebertragungsname = _Uebertragungsname(dateiname);
                var anfrage = FtpAnfrage.Erzeuge(_Konfiguration, zielVerzeichnis, uebertragungsname, WebRequestMethods.Ftp.UploadFile);
                // The request stream is closed before GetResponse, which completes the transfer
                // and raises any error the server reports.
                using (var ziel = anfrage.GetRequestStream())
                using (var quelle = File.OpenRead(Path.Combine(quellVerzeichnis, dateiname)))
                {
                    quelle.CopyTo(ziel);
                }
                using (anfrage.GetResponse())
                {
                }

                // The rename stays in the same folder: for example, bild.jpg sent as bild.jpg.tmp
                // becomes bild.jpg. If the rename fails, the temporary file remains and the catch
                // reports the whole upload as failed.
                if (uebertragungsname != dateiname)
                {
                    var umbenennen = FtpAnfrage.Erzeuge(_Konfiguration, zielVerzeichnis, uebertragungsname, WebRequestMethods.Ftp.Rename);
                    umbenennen.RenameTo = dateiname;
                    using (umbenennen.GetResponse())
                    {
                    }
                }
                return new FehlerObjekt();
            }
            catch (Exception ausnahme)
            {
                // The log entry carries the user and the concrete class name, so entries from
                // derived upload classes can be told apart.
                LogSchreiber.SchreibeException(LogLevel.Error, ausnahme, parameter.UserId, GetType().Name);
                return new FehlerObjekt($"Upload von {dateiname} fehlgeschlagen: {ausnahme.Message}");
            }
        }
    }
}
