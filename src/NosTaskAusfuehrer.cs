/*
 * Runs one NOS pass as a scheduled task by creating a NosOrderErsteller and calling Erstelle. Any
 * errors are logged at error level, followed by a closing entry. The task argument is not used,
 * and ExportErfolgreich reports true whatever the outcome.
 */
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class NosTaskAusfuehrer : ITaskAusfuehrer
    {
        public bool ExportErfolgreich
        {
            get { return true; }
        }

        public void FuehreAus(Task task, ServerParameter parameter)
        {
            NosOrderErsteller noseOrderErsteller = new NosOrderErsteller();
            FehlerObjekt fehler = noseOrderErsteller.Erstelle(parameter);

            _SchreibeLogeintrag(fehler, parameter);
        }

        private void _SchreibeLogeintrag(FehlerObjekt fehler, ServerParameter parameter)
        {
            if (fehler.HatFehler())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, fehler.ToString(), parameter.UserId, nameof(NosTaskAusfuehrer));
            }

            // Written in every case, after the error entry if there was one.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Der Nos-Task wurde beendet.", parameter.UserId, nameof(NosTaskAusfuehrer));
        }
    }
}
