using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert die Einkaufskonditionen einer Disposition als neue Zuordnung (akez mit ihren
    /// akek-Zeilen).
    /// </summary>
    public interface IKonditionenSpeicherer
    {
        void Initialisiere(IDbZugriff dbZugriff);

        /// <summary>
        /// Der Schlüssel der neuen Zuordnung steht in EingefuegterSchluessel.
        /// </summary>
        FehlerObjekt SpeichereKonditionen(ServerParameter parameter, IList<Akek> akekListe);
    }
}
