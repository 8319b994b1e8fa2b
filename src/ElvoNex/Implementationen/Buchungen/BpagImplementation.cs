using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mengen und Preise der Auftragspositionen je Filiale und Größe (Tabelle bpag).
    /// </summary>
    public class BpagImplementation : ImplementationenBasis<Bpag, IAuftragszeilenMapper<Bpag>>, IBpagService
    {
        public BpagImplementation() : base(new AuftragszeilenMapper<Bpag>())
        {
        }

        public ObservableCollection<Bpag> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, auftragsNrLieferant);
        }

        public ObservableCollection<Bpag> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            return Mapper.HoleAlleFuerAuftragsNrLieferant(parameter, filterkriterien, null);
        }
    }
}
