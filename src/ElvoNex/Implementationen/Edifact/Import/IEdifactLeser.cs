using System.Collections.Generic;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Zerlegt eine EDIFACT-Übertragungsdatei in ihre Nachrichten.
    /// </summary>
    public interface IEdifactLeser
    {
        /// <summary>
        /// Die Nachrichten der Übertragung; eine fehlerhafte Übertragung wirft eine
        /// InvalidDataException, die das Segment nennt.
        /// </summary>
        IList<EdifactNachricht> Lies(string text);
    }
}
