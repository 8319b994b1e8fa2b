using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle dipr.
    /// </summary>
    public interface IDiprMapper : IDatenMapper<Dipr>
    {
        /// <summary>
        /// Die Katalogartikel mit der EAN, deren Importart in der kommagetrennten Liste steht
        /// (z.B. "E, P").
        /// </summary>
        IList<Dipr> HoleAlleFuerArtikelMitEanUndImportArt(ServerParameter parameter, string ean, string importArten);
    }
}
