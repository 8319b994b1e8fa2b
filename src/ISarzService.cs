using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst der Artikelzuordnungen der Lieferantenartikel (sarz).
    /// </summary>
    public interface ISarzService : IImplementation<Sarz>
    {
        IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter);
    }
}
