/*
 * Runs the invoice task. It processes the EDI data through a new InvoicVerarbeiter, then writes an
 * Info log entry.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class InvoicTaskAusfuehrer : ITaskAusfuehrer
  {
    /// <summary>
    /// Always reports success, whatever the processing returned.
    /// </summary>
    public bool ExportErfolgreich { get { return true; } }

    public void FuehreAus( Task task, ServerParameter parameter )
    {
      var verarbeiter = new InvoicVerarbeiter();
      var fehler = verarbeiter.VerarbeiteEdiDaten( parameter );
      _SchreibeLogeintrag( fehler, parameter );
    }

    private void _SchreibeLogeintrag( string fehler, ServerParameter parameter )
    {
      // A null or empty result counts as success and logs a fixed completion message; otherwise
      // the error text itself is logged.
      var beschreibung = !string.IsNullOrEmpty( fehler ) ? fehler : "Der Invoic-Task wurde beendet.";
      ElvoNex.LogSchreiber.SchreibeLogEintrag( ElvoNex.LogLevel.Info, beschreibung, parameter.UserId, "InvoicTaskAusfuehrer" );
    }
  }
}
