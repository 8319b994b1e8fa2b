using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// interface für klassen welche aus Positionen Buchungen erstellen.
    /// </summary>
    public interface IPositionsbuchungenErsteller
    {
        /// <summary>
        /// die von diesem objekt erstellten buchungen.
        /// </summary>
        IList<IBuchung> Buchungen { get; set; }

        /// <summary>
        /// verabreitungsmethode für classen welche diese schnittstelle einbinden.
        /// </summary>
        /// <param name="parameter">der server parameter.</param>
        /// <param name="kopf">der auftragskopf.</param>
        /// <param name="positionen">eine  liste der zu verarbeitenden positionen.</param>
        /// <param name="konditionen">eine liste der konditionen.</param>
        /// <param name="auftragsdaten">die auftragsdaten.</param>
        /// <param name="lieferantenEinstellungen">die lieferanteneinstellungen.</param>
        /// <param name="rabattModell">art des verwendeten rabattModells.</param>
        FehlerObjekt ErstelleBuchungen(ServerParameter parameter, Ordk kopf, IList<Ordp> positionen, IList<Bestellkonditionen> konditionen, Auftragsdaten auftragsdaten, Lein lieferantenEinstellungen, byte rabattModell);

    }
}
