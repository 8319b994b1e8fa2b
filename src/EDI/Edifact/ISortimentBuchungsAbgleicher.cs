using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Schnittstelle zur Abgleichung eines Sortiments vom Lieferant mit einer vorhandenen Buchung in der Datenbank
    /// </summary>
    public interface ISortimentBuchungsAbgleicher
    {
        /// <summary>
        /// Methode, die auf Basis einer Liste von Buchungen eine Differenz ermittelt.
        /// </summary>
        /// <param name="buchungen">Liste von Buchungen f&uuml;r einen Auftrag</param>
        /// <param name="auftragsdaten">der dazugehoerige Auftragskopf</param>
        /// <param name="storniereKeineDispos">Flag ob keine Dispos storniert werden</param>
        /// <returns>liste von Buchungen als Differenz zu den gelieferten Daten</returns>
        IList<IBuchung> ErstelleDifferenzBuchungen(IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, bool storniereKeineDispos);
    }
}
