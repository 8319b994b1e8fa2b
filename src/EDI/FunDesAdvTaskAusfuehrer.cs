/*
 * Runs FUN DesAdv processing as a task. FuehreAus hands the server parameters to the EDIFACT
 * processor and logs what it returns at Info level: the returned error text, or a completion
 * message when that text is null or empty.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;

namespace Implementationen.EDI
{
    public class FunDesAdvTaskAusfuehrer : ITaskAusfuehrer
    {
        private readonly IEdiFactVerarbeiterService _EdiFactVerarbeiterService;

        /// <summary>
        /// Reports success in every case; failures appear only as the logged text.
        /// </summary>
        public bool ExportErfolgreich => true;

        public FunDesAdvTaskAusfuehrer() : this(new Implementationen.EDI.FUN.FunDesAdvVerarbeiter())
        {
            
        }

        public FunDesAdvTaskAusfuehrer(IEdiFactVerarbeiterService ediFactVerarbeiterService)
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
            // Error text is logged at Info level like the success message, not as an error.
            var nachricht = !string.IsNullOrEmpty(fehler) ? fehler : "Der FUN-DesAdv-Task wurde beendet.";
            ElvoNex.LogSchreiber.SchreibeLogEintrag(ElvoNex.LogLevel.Info, nachricht, parameter.UserId,
                nameof(FunDesAdvTaskAusfuehrer));
        }
    }
}
