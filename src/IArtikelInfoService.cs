using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die gespeicherten Artikel zu EANs.
    /// </summary>
    public interface IArtikelInfoService
    {
        /// <summary>
        /// Die Artikel zu einer Liste von EANs in der Form "'4001','4002'" (ohne führende
        /// Nullen verglichen).
        /// </summary>
        IList<ArtikelInfo> ErmittleArtikelInfosAusEans(ServerParameter serverParameter, string eanListe);
    }
}
