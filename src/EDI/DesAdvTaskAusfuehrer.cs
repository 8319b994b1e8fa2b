/*
 * Runs the despatch-advice processing as a task and writes its outcome to the log: the returned
 * message if there is one, otherwise a fixed end message. ExportErfolgreich reports true whatever
 * the outcome.
 */
namespace Implementationen.EDI
{
    using ElvoNex;

    using GlobaleDefinitionen;

    public class DesAdvTaskAusfuehrer : ITaskAusfuehrer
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

        public void FuehreAus(Task task, ServerParameter parameter)
        {
            var verarbeiter = new DesAdvVerarbeiter();
            var fehler = verarbeiter.VerarbeiteEdiDaten(parameter);
            _SchreibeLogeintrag(fehler, parameter);
        }

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            var logMessage = !string.IsNullOrEmpty(fehler) ? fehler : "Der DesAdv-Task wurde beendet.";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, logMessage, parameter.UserId, "DesAdvTaskAusfuehrer", null);
        }

        #endregion
    }
}
