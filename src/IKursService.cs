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
        /// Die heute gültigen Kurse zwischen den genannten Währungen: der Kurs der Saison, sonst
        /// der allgemeine (Saison 0); jeder trägt keySaison in KeySaison. Gleiche Währungen
        /// rechnet der Waehrungsumrechner 1:1, ein fehlender Kurs ist dort ein Fehler.
        /// </summary>
        ObservableCollection<Kurs> HoleSaisonkurseZuWaehrungen(ServerParameter serverParameter, IList<string> waehrungen, int keySaison);
    }
}
