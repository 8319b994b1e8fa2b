/*
 * Runs FUN OrdRsp processing as a task. FuehreAus passes the server parameters to the EDIFACT
 * processor and logs what it returns at Info level: the returned error text, or a completion
 * message when that text is null or empty.
 */
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;

namespace Implementationen
{
    public class FunOrdRspTaskAusfuehrer : ITaskAusfuehrer
    {
        private readonly IEdiFactVerarbeiterService _EdiFactVerarbeiterService;

        /// <summary>
        /// Reports success in every case; problems appear only in the logged text.
        /// </summary>
        public bool ExportErfolgreich => true;

        public FunOrdRspTaskAusfuehrer() : this(new Implementationen.EDI.FUN.FunOrdRspVerarbeiter())
        {
            
        }

        public FunOrdRspTaskAusfuehrer(IEdiFactVerarbeiterService ediFactVerarbeiterService)
        {
            _EdiFactVerarbeiterService = ediFactVerarbeiterService;
        }


        public void FuehreAus(Task task, ServerParameter parameter)
        {
            var fehler = _EdiFactVerarbeiterService.VerarbeiteEdiDaten(parameter);

            _SchreibeLogeintrag(fehler, parameter);
        }

        private void _SchreibeLogeintrag(string fehler, ServerParameter parameter)
        {
            // A non-empty error text is logged at the same Info level as the completion message.
            var nachricht = !string.IsNullOrEmpty(fehler) ? fehler : "Der FUN-OrdRsp-Task wurde beendet.";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, nachricht, parameter.UserId,
                "FUNOrdRspTaskAusfuehrer");
        }
    }
}
