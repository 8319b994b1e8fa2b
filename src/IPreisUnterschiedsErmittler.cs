/*
 * Contract that reports whether article prices, held as an ObservableCollection of PreisPosition,
 * differ from imported StandardArtikelPreis entries.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IPreisUnterschiedsErmittler 
    {
        bool GibtEsUnterschiede(ObservableCollection<PreisPosition> artikelpreise, IList<StandardArtikelPreis> importpreise);
    }
}
