using System.Collections.Generic;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Eine Nachricht einer Übertragungsdatei (UNH bis UNT) mit Absender und Empfänger aus UNB.
    /// </summary>
    public class EdifactNachricht
    {
        /// <summary>Die Nachrichtenart aus UNH (ORDRSP, DESADV ...).</summary>
        public string Typ { get; set; }

        public string AbsenderGln { get; set; }

        public string EmpfaengerGln { get; set; }

        /// <summary>Die Segmente zwischen UNH und UNT, beide ausgenommen.</summary>
        public IList<EdifactSegment> Segmente { get; } = new List<EdifactSegment>();
    }
}
