using System.Collections.Generic;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Ein EDIFACT-Segment: das Kennzeichen (UNB, BGM, LIN ...) und seine Datenelemente, jedes
    /// aus Komponenten, ohne Freigabezeichen.
    /// </summary>
    public class EdifactSegment
    {
        public EdifactSegment(string kennzeichen, IList<IList<string>> elemente)
        {
            Kennzeichen = kennzeichen;
            Elemente = elemente;
        }

        public string Kennzeichen { get; }

        /// <summary>
        /// Die Datenelemente nach dem Kennzeichen (Index 0 ist das erste).
        /// </summary>
        public IList<IList<string>> Elemente { get; }

        /// <summary>
        /// Die Komponente eines Datenelements; leer, wenn es sie nicht gibt.
        /// </summary>
        public string Wert(int element, int komponente = 0)
        {
            if (element >= Elemente.Count || komponente >= Elemente[element].Count)
                return string.Empty;
            return Elemente[element][komponente];
        }
    }
}
