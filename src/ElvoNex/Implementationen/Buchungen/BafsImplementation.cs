/*
 * Service for the assortment quantities (bafs) on the shared order-line mapper; both lookups call
 * the same mapper method.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Sortimentsmengen der Auftragspositionen (Tabelle bafs).
    /// </summary>
    public class BafsImplementation : ImplementationenBasis<Bafs, IAuftragszeilenMapper<Bafs>>, IBafsService
    {
        public BafsImplementation() : base(new AuftragszeilenMapper<Bafs>())
        {
        }

        /// <summary>
        /// Passes filters and supplier order number straight to the mapper.
        /// </summary>
        public ObservableCollection<Bafs> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, auftragsNrLieferant);
        }

        /// <summary>
        /// Passes null as the supplier order number to the same mapper call; the mapper decides
        /// what null selects.
        /// </summary>
        public ObservableCollection<Bafs> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, null);
        }
    }
}
