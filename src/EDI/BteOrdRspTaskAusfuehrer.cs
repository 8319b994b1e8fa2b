/*
 * Runs the BTE order-response import as a task. It logs the start, lets a new importer process the
 * server parameter, and then logs an end message that only says whether the importer returned any
 * error text. The error text itself is not written to the log, and ExportErfolgreich reports true
 * regardless of the outcome.
 */
namespace Implementationen.EDI
{
    using ElvoNex;
    using ElvoNex.Implementationen.Edifact.Import.BTE;

    using GlobaleDefinitionen;

    public class BteOrdRspTaskAusfuehrer : ITaskAusfuehrer
    {
        #region Properties

        public bool ExportErfolgreich
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Methods

        public void FuehreAus(Task task, ServerParameter serverParameter)
        {
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Der Bte-OrdRsp wird gestartet.", serverParameter.UserId, "BteOrdRspTaskAusfuehrer", null);
            var verarbeiter = new BteOrdRspImportierer();
            var fehler = verarbeiter.Importiere(serverParameter);
            _SchreibeLogeintrag(fehler, serverParameter);
        }

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            var logMessage = string.IsNullOrEmpty(fehler) 
                ? "Der Bte-OrdRsp-Task wurde beendet."
                : "Der Bte-OrdRsp-Task wurde mit mindestens einem Fehler beendet.";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, logMessage, parameter.UserId, "BteOrdRspTaskAusfuehrer", null);
        }

        #endregion
    }
}
