using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Auftragszeilen (bpar, bpag, bafs), die auch über die Bestellübersicht (bpla)
    /// gesucht werden.
    /// </summary>
    public interface IAuftragszeilenMapper<T> : IDatenMapper<T> where T : class
    {
        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Position (Bestellnummer, laufende Nummer)
        /// in bpla unter der Auftragsnummer des Lieferanten steht; bei null die Zeilen, deren
        /// Position dort keine Auftragsnummer hat.
        /// </summary>
        ObservableCollection<T> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant);
    }
}
