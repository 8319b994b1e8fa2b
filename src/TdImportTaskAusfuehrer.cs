/*
 * Runs the TD import as a task. A TdImportVerarbeiter downloads and reads the files, and only when
 * that reports no error does the standard article importer run. The result of the last step that
 * ran is logged, followed by an end message.
 */
using System;
using ElvoNex;
using ElvoNex.FTP;

namespace Implementationen
{
    public class TdImportTaskAusfuehrer : GlobaleDefinitionen.ITaskAusfuehrer
    {
        private readonly IFtpKonfiguration _Konfiguration;

        /// <summary>
        /// Always reports true, whatever the outcome of the run.
        /// </summary>
        public bool ExportErfolgreich => true;

        public TdImportTaskAusfuehrer(IFtpKonfiguration ftpKonfiguration)
        {
            _Konfiguration = ftpKonfiguration;
        }

        public void FuehreAus(GlobaleDefinitionen.Task task, GlobaleDefinitionen.ServerParameter parameter)
        {
            var importVerarbeiter = new TdImportVerarbeiter(_Konfiguration);
            var fehler = importVerarbeiter.Verarbeite(parameter);
            if (!fehler.HatFehler())
            {
                // A failure reported by the import step skips article creation; in that case the
                // import error is what gets logged.
                fehler = _LegeArtikelAn(parameter);
            }

            _SchreibeLogeintrag(fehler, parameter);
        }

        private GlobaleDefinitionen.FehlerObjekt _LegeArtikelAn(GlobaleDefinitionen.ServerParameter parameter)
        {
            var artikelImporter = new StandardArtikelImportierer();
            try
            {
                artikelImporter.Importiere(parameter);
            }
            catch (Exception ex)
            {
                // Exceptions from article creation become an error object carrying the message, so
                // the task itself does not throw.
                return new GlobaleDefinitionen.FehlerObjekt($"TdImport: Fehler bei der Artikelanlage: {ex.Message}");
            }

            return new GlobaleDefinitionen.FehlerObjekt();
        }

        private void _SchreibeLogeintrag(GlobaleDefinitionen.FehlerObjekt fehler, GlobaleDefinitionen.ServerParameter parameter)
        {
            if (fehler.HatFehler())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehler.ToString(), parameter.UserId, "TdImportTaskAusfuehrer");
            }

            // The end message is written in every case, after the error entry if there is one.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Der TdImport-Task wurde beendet.", parameter.UserId, "TdImportTaskAusfuehrer");
        }
    }
}
