using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Gibt den Dispositionen die Druckvorgaben (Referenztext der Filiale für Auftragsdruck und
    /// Etiketten) mit.
    /// </summary>
    public interface IDruckVorgabenAusBuchungenAktualisierer
    {
        /// <summary>Lädt die Druckvorgaben der Filialen (Tabelle drvo).</summary>
        void Lade(ServerParameter parameter);

        /// <summary>
        /// Setzt in jeder Position einer DispoPlus-Buchung ohne Referenz die Vorgabe ihrer Filiale.
        /// </summary>
        void Aktualisiere(IList<IBuchung> buchungen);
    }
}
