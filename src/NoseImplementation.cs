using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die NOS-Einstellungen der Lieferanten (nose); gelesene Einstellungen
    /// tragen Kurzname und ILN des Lieferanten (lief).
    /// </summary>
    public class NoseImplementation : ImplementationenBasis<Nose, INoseMapper>, INoseService
    {
        public NoseImplementation() : base(new NoseMapper())
        {
        }

        public override ObservableCollection<Nose> HoleAlle(ServerParameter parameter)
        {
            return HoleAlleFuerFilter(parameter, new List<Filterkriterium>());
        }

        public override ObservableCollection<Nose> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            return Mapper.HoleAlleMitLieferantFuerFilter(parameter, filterkriterien);
        }
    }
}
