using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Lieferanten (lief).
    /// </summary>
    public interface ILiefService : IImplementation<Lief>
    {
        /// <summary>
        /// Die Lieferanten mit dieser GLN (lief_ilnummer).
        /// </summary>
        ObservableCollection<Lief> HoleFuerIln(ServerParameter serverParameter, string iln);
    }
}
