/*
 * Finds the dipr catalogue rows for one EAN whose import kind appears in a comma-separated list.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle dipr.
    /// </summary>
    public class DiprMapper : DatenMapper<Dipr>, IDiprMapper
    {
        public IList<Dipr> HoleAlleFuerArtikelMitEanUndImportArt(ServerParameter parameter, string ean, string importArten)
        {
            // For example, "E, P," becomes ["E","P"]: each part is trimmed and empty parts are
            // dropped before the SelectIn filter is built.
            var arten = importArten.Split(',').Select(art => art.Trim()).Where(art => art.Length > 0).ToList();
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "dipr_eannr", ean);
            filter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "dipr_imp_art", arten));
            return HoleAlleFuerFilter(parameter, filter);
        }
    }
}
