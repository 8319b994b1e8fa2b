using System.Collections.ObjectModel;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Sortimentsmengen der Auftragspositionen (Tabelle bafs).
    /// </summary>
    public interface IBafsService : IImplementation<Bafs>
    {
        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) unter dieser Auftragsnummer des Lieferanten steht.
        /// </summary>
        ObservableCollection<Bafs> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant);

        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) noch keine Auftragsnummer des Lieferanten hat.
        /// </summary>
        ObservableCollection<Bafs> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien);
    }
}
