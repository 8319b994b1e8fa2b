using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Die NOS-Einstellungen der Lieferanten (Tabelle nose).
    /// </summary>
    public interface INoseMapper : IDatenMapper<Nose>
    {
        /// <summary>
        /// Die Einstellungen, die die Filter treffen, mit Kurzname und ILN des Lieferanten (lief).
        /// </summary>
        ObservableCollection<Nose> HoleAlleMitLieferantFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien);
    }
}
