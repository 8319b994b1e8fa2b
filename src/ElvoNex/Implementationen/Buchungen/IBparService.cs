using System.Collections.ObjectModel;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Positionen der Aufträge (Tabelle bpar).
    /// </summary>
    public interface IBparService : IImplementation<Bpar>
    {
        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) unter dieser Auftragsnummer des Lieferanten steht.
        /// </summary>
        ObservableCollection<Bpar> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant);

        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) noch keine Auftragsnummer des Lieferanten hat.
        /// </summary>
        ObservableCollection<Bpar> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien);
    }
}
