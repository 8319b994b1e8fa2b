/*
 * Declares a lookup of the message text for a processing run, given its start date.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Generischer Meldungstext
    /// </summary>
    public interface IMeldungsTextErmittler
    {
        string ErmittleMeldungsText(ServerParameter serverParameter, DateTime startDatum);
    }

}
