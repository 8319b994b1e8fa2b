/*
 * Runs the sales report export as a scheduled task: it logs a start entry, calls the exporter with
 * the task's last run time, logs any returned text at error level, and then logs an end entry. An
 * exception from the exporter propagates and skips the end entry.
 */
namespace Implementationen
{
    using ElvoNex;

    using GlobaleDefinitionen;

    public class TdSalesReportTaskAusfuehrer : ITaskAusfuehrer
    {
        #region Felder

        private readonly ITdSalesReportExportierer _Exportierer;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Without arguments the exporter comes from Fabriken.EdiFabrik(); the second constructor
        /// accepts one directly.
        /// </summary>
        public TdSalesReportTaskAusfuehrer() : this(Fabriken.EdiFabrik().Erzeuge<ITdSalesReportExportierer>())
        {
        }

        public TdSalesReportTaskAusfuehrer(ITdSalesReportExportierer exportierer)
        {
            _Exportierer = exportierer;
        }

        #endregion

        #region öffentliche Methoden

        public bool ExportErfolgreich => true;

        public void FuehreAus(Task task, ServerParameter parameter)
        {
            LogSchreiber.SchreibeLogEintrag(LogLevel.Standard, "Der TdSalesReport wird gestartet.", parameter.UserId, nameof(TdSalesReportTaskAusfuehrer));

            string fehler = _Exportierer.Exportiere(parameter, task.task_letzteausfuehrung);

            _SchreibeLogeintrag(fehler, parameter);
        }

        #endregion

        #region private Methoden

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            // Empty text from the exporter means success, so only non-empty text is logged as an
            // error.
            if (!string.IsNullOrEmpty(fehler))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, fehler, parameter.UserId, nameof(TdSalesReportTaskAusfuehrer));
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Standard, "Der TdSalesReport wurde beendet.", parameter.UserId, nameof(TdSalesReportTaskAusfuehrer));
        }

        #endregion
    }
}
