using System;
using System.IO;
using System.Net;
using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Upload für Schaufenster-Dateien: die Datei wird unter "&lt;Name&gt;.tmp" übertragen und erst
    /// danach in ihren Namen umbenannt, so dass der Schaufenster-Import auf dem Server nur
    /// vollständige Dateien sieht. Ein fehlgeschlagener Upload hinterlässt höchstens die .tmp-Datei.
    /// Die Konfiguration muss vorher gelesen sein.
    /// </summary>
    public class FtpSchaufensterDateiUpload : IFtpDateiUpload
    {
        private const string _TemporaereEndung = ".tmp";

        private readonly IFtpKonfiguration _Konfiguration;

        public FtpSchaufensterDateiUpload(IFtpKonfiguration konfiguration)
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

        private FehlerObjekt _LadeHoch(string dateiname, string quellVerzeichnis, string zielVerzeichnis, ServerParameter parameter)
        {
            try
            {
                var temporaer = dateiname + _TemporaereEndung;
                var anfrage = FtpAnfrage.Erzeuge(_Konfiguration, zielVerzeichnis, temporaer, WebRequestMethods.Ftp.UploadFile);
                using (var ziel = anfrage.GetRequestStream())
                using (var quelle = File.OpenRead(Path.Combine(quellVerzeichnis, dateiname)))
                {
                    quelle.CopyTo(ziel);
                }
                using (anfrage.GetResponse())
                {
                }

                var umbenennen = FtpAnfrage.Erzeuge(_Konfiguration, zielVerzeichnis, temporaer, WebRequestMethods.Ftp.Rename);
                umbenennen.RenameTo = dateiname;
                using (umbenennen.GetResponse())
                {
                }
                return new FehlerObjekt();
            }
            catch (Exception ausnahme)
            {
                LogSchreiber.SchreibeException(LogLevel.Error, ausnahme, parameter.UserId, nameof(FtpSchaufensterDateiUpload));
                return new FehlerObjekt($"Upload von {dateiname} fehlgeschlagen: {ausnahme.Message}");
            }
        }
    }
}
