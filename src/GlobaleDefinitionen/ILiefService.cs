using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datendienst der Lieferanten (Tabelle lief).
    /// </summary>
    public interface ILiefService : IImplementation<Lief>
    {
        /// <summary>
        /// Erfolgreich nur, wenn genau ein Lieferant die ILN trägt.
        /// </summary>
        Ergebnis<Lief> HoleEindeutigenLieferantFuerIln(ServerParameter parameter, string iln);

        /// <summary>
        /// Die Lieferanten mit dieser GLN (lief_ilnummer).
        /// </summary>
        ObservableCollection<Lief> HoleFuerIln(ServerParameter serverParameter, string iln);

        /// <summary>
        /// Die Lieferanten, deren GLN (lief_ilnummer) in der Liste steht.
        /// </summary>
        IList<Lief> HoleFuerIlnListe(ServerParameter serverParameter, string[] ilnListe);
    }
}
