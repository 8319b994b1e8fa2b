using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Definiert die Verarbeitung eingespielter EDIFACT-Nachrichten.
    /// </summary>
    public interface IEdifactDatenVerarbeiter
    {
        /// <summary>
        /// Startet die notwendigen aufrufe bzw. Verarbeitungsaufrufe
        /// welche die eingespielte Nachricht verarbeiten oder
        /// in die Datenbank einspielen.
        /// </summary>
        FehlerObjekt Verarbeite(ServerParameter serverParameter);

        /// <summary>
        /// gibt den Meldungstext der Verarbeitung zurück.
        /// </summary>
        string ErmittleMeldungsText(ServerParameter serverParameter);
    }
}
