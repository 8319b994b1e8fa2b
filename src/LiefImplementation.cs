using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Lieferanten (lief).
    /// </summary>
    public class LiefImplementation : ImplementationenBasis<Lief, IDatenMapper<Lief>>, ILiefService
    {
        public LiefImplementation() : base(new DatenMapper<Lief>())
        {
        }

        public ObservableCollection<Lief> HoleFuerIln(ServerParameter serverParameter, string iln)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "lief_ilnummer", iln));
        }
    }
}
