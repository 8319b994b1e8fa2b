using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Artikelzuordnungen der Lieferantenartikel (sarz).
    /// </summary>
    public interface ISarzMapper : IDatenMapper<Sarz>
    {
        /// <summary>
        /// Die Lieferantenartikel, denen ein Artikel zugeordnet ist.
        /// </summary>
        IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter);
    }
}
