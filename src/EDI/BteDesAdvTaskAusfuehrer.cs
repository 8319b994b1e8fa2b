/*
 * Runs the BTE DESADV import as a task. It logs a start message, then creates a
 * BteDesAdvImportierer and passes the server parameters to Importiere. Finally it logs an end
 * message whose wording depends on whether the returned error text is empty.
 */
using ElvoNex;
using ElvoNex.Implementationen.Edifact.Import.BTE;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class BteDesAdvTaskAusfuehrer : ITaskAusfuehrer
    {
        /// <summary>
        /// Returns true no matter what the import returned; a failed import changes only the
        /// wording of the final log entry.
        /// </summary>
        public bool ExportErfolgreich
        {
            get { return true; }
        }

        public void FuehreAus(Task task, ServerParameter serverParameter)
        {
            LogSchreiber.SchreibeLogEintrag(LogLevel.Meldung, "Der Bte-DesAdv wird gestartet.", serverParameter.UserId, "BteDesAdvTaskAusfuehrer", null);
            var desAdvImportierer = new BteDesAdvImportierer();
            var fehler = desAdvImportierer.Importiere(serverParameter);
            _SchreibeLogeintrag(fehler, serverParameter);
        }

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            // A null or empty error text counts as a clean run, and any other text gives the "at
            // least one error" message.
            var logText = string.IsNullOrEmpty(fehler)
                ? "Der Bte-DesAdv-Task wurde beendet."
                : "Der Bte-DesAdv-Task wurde mit mindestens einem Fehler beendet.";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Meldung, logText, parameter.UserId, "BteDesAdvTaskAusfuehrer", null);
        }
    }
}
