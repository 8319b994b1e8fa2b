using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest Wechselkurse (Tabelle kurs).
    /// </summary>
    public interface IKursService : IImplementation<Kurs>
    {
        /// <summary>
        /// Die heute gültigen Kurse zwischen den genannten Währungen für die Saison keySaison
        /// (0 = allgemeine Kurse).
        /// </summary>
        ObservableCollection<Kurs> HoleSaisonkurseZuWaehrungen(ServerParameter serverParameter, IList<string> waehrungen, int keySaison);
    }
}
