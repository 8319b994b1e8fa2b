/*
 * Service for order positions (bpar) on the shared order-line mapper; it adds only the lookups by
 * supplier order number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Positionen der Aufträge (Tabelle bpar).
    /// </summary>
    public class BparImplementation : ImplementationenBasis<Bpar, IAuftragszeilenMapper<Bpar>>, IBparService
    {
        public BparImplementation() : base(new AuftragszeilenMapper<Bpar>())
        {
        }

        public ObservableCollection<Bpar> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, auftragsNrLieferant);
        }

        public ObservableCollection<Bpar> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            // Passes null as the supplier order number to the same mapper call; what null selects
            // is up to the mapper.
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, null);
        }
    }
}
