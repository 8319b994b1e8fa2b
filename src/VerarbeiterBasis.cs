/*
 * Common download-and-import flow for FTP-based processors. For each transfer entry of a format,
 * it reads the FTP configuration and downloads files with the processor's extension into a local
 * folder. It then renames them with a time stamp and imports every matching file in that folder.
 * Subclasses set _DateiEndung, _Verarbeiter and _ZielVerzeichnis in their constructors and
 * override _ImportiereDatei. _ServerParameter and _Pfad are filled at the start of a run and read
 * by each later step.
 */
using System;
using System.IO;
using System.Linq;
using ElvoNex;
using ElvoNex.FTP;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class VerarbeiterBasis
    {
        protected string _Pfad;
        protected IOptiService _OptiService;
        protected ServerParameter _ServerParameter;
        protected IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        protected string _DateiEndung;
        protected string _Verarbeiter;
        protected IFtpKonfiguration _Konfiguration;
        protected IFtpClient _FtpClient;
        protected IDateiBasisOperationen _DateiBasisOperationen;
        protected IEdemService _EdemService;
        protected string _ZielVerzeichnis;

        /// <summary>
        /// Set to true only when a run gets through every step without an exception.
        /// </summary>
        public bool ExportErfolgreich { get; private set; }

        public VerarbeiterBasis(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IEdemService edemService, IOptiService optiService, IFtpKonfiguration ftpKonfiguration, IFtpClient ftpClient, IDateiBasisOperationen dateiBasisOperationen)
        {
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
            _EdemService = edemService;
            _OptiService = optiService;
            _FtpClient = ftpClient;
            _Konfiguration = ftpKonfiguration;
            _DateiBasisOperationen = dateiBasisOperationen;
        }

        protected void _ErmittleEdemDatenUndVerarbeite(ServerParameter serverParameter, string edemFormat)
        {
            // Stored first, because path lookup, download and import all read it from this field.
            _ServerParameter = serverParameter;

            var edemListe = _EdemService.ErmittleFtpDatenFuer(serverParameter, edemFormat);

            if (edemListe.HatElemente())
            {
                _Verarbeite(edemListe);
                return;
            }

            // With no entries, nothing is downloaded or imported; the case is logged, not thrown.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Error, 
                $"Kein EDEM Eintrag für: {edemFormat} gefunden.", 
                serverParameter.UserId, "IPOS");
        }

        private void _Verarbeite(System.Collections.Generic.IEnumerable<Edem> edemListe)
        {
            // Order matters here. The folder must exist before downloading, and renaming happens
            // before import so files are read under their final names.
            _HoleZielPfad();
            _LadeDieDateienRunter(edemListe);
            _BenenneDieDateienUm();

            _Importiere();
            ExportErfolgreich = true;
        }

        private void _HoleZielPfad()
        {
            _Pfad = _OptiService.HoleStringWert(_ServerParameter, 5002);

            // A trailing backslash is added when missing, so a base path C:\Import with folder
            // TdImport\ gives C:\Import\TdImport\. The folder is created if absent.
            if (!_Pfad.EndsWith(@"\"))
            {
                _Pfad += @"\";
            }

            _Pfad += _ZielVerzeichnis;

            if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(_Pfad))
            {
                _VerzeichnisBasisOperationen.ErstelleVerzeichnis(_Pfad);
            }
        }

        private void _LadeDieDateienRunter(System.Collections.Generic.IEnumerable<Edem> edemListe)
        {
            foreach (var edem in edemListe)
            {
                _LadeDateienFuer(edem);
            }
        }

        private void _LadeDateienFuer(Edem edem)
        {
            try
            {
                // The configuration is read per entry and limited to this processor's extension
                // before each download.
                _Konfiguration.ReadConfiguration(_ServerParameter, edem.edem_edem);
                _Konfiguration.SetzeDateiEndungen(new[] { _DateiEndung });

                FehlerObjekt fehler = _FtpClient.Download(edem.edem_edem, _Pfad, _ServerParameter, "");
                if (fehler.HatFehler())
                {
                    // Download errors are logged, and a failing entry does not stop the remaining
                    // ones.
                    LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehler.ToString(), _ServerParameter.UserId, _Verarbeiter);
                }
            }
            catch (Exception e)
            {
                // The null check keeps the log message from failing itself when the entry is null.
                var edemNummer = edem?.edem_edem ?? 0;
                var message = $"Fehler beim Download für Edem: {edemNummer}";
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, message, _ServerParameter.UserId, _Verarbeiter, e);
            }
        }

        protected virtual void _BenenneDieDateienUm()
        {
            var dateiListe = _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(_Pfad);

            // Only files whose upper-cased extension equals _DateiEndung are moved, so
            // _DateiEndung must be upper case.
            foreach (var datei in dateiListe.Where(x => x.Extension.ToUpper() == _DateiEndung))
            {
                var jetzt = DatumsBereitsteller.Jetzt();
                var dateiname = Path.GetFileNameWithoutExtension(datei.Name);
                // Example: liste.xml becomes liste plus a yyyyMMddHHmmss stamp of the current time
                // plus .xml, moved within the same folder.
                dateiname = dateiname + jetzt.ToString("yyyyMMddHHmmss") + datei.Extension;
                _DateiBasisOperationen.DateiVerschieben(datei.FullName, Path.Combine(_Pfad, dateiname));
            }
        }

        protected virtual void _Importiere()
        {
            // The folder is listed again so renamed files are found. Every matching file in it is
            // imported, including files not fetched in this run.
            var dateiListe = _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(_Pfad);

            foreach (var datei in dateiListe.Where(x => x.Extension.ToUpper() == _DateiEndung))
            {
                _ImportiereDatei(datei);
            }
        }

        /// <summary>
        /// The default does nothing; subclasses supply the import of a single file.
        /// </summary>
        protected virtual void _ImportiereDatei(FileSystemInfo datei)
        { }
    }
}
