/*
 * Runs OrdRspVerarbeiter.VerarbeiteEdiDaten as a scheduled task and logs its result. The task
 * argument is not used, and ExportErfolgreich always reports true.
 */
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen.EDI;

namespace Implementationen
{
    public class OrdRspTaskAusfuehrer : ITaskAusfuehrer
    {
        public bool ExportErfolgreich
        {
            get { return true; }
        }

        public void FuehreAus(Task task, ServerParameter parameter)
        {
            OrdRspVerarbeiter ordRspVerarbeiter = new OrdRspVerarbeiter();
            string fehler = ordRspVerarbeiter.VerarbeiteEdiDaten(parameter);

            _SchreibeLogeintrag(fehler, parameter);
        }

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            // A non-empty returned string is logged as it is, at the same Wichtig level as the
            // normal closing message.
            string logeintrag = !string.IsNullOrEmpty(fehler) ? fehler : "Der OrdRsp-Task wurde beendet.";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, logeintrag, parameter.UserId, nameof(OrdRspTaskAusfuehrer));
        }
    }
}
