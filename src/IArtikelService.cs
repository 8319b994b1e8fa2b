using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest gespeicherte Artikel (je Ausführung ein Artikel). Nicht zu verwechseln mit dem
    /// Artikeldienst des Webkatalogs (GlobaleDefinitionen.WebService.IArtikelService).
    /// </summary>
    public interface IArtikelService
    {
        /// <summary>
        /// Die Artikel zu Filtern auf agru- und aaus-Felder.
        /// </summary>
        ObservableCollection<Artikel> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);
    }
}
