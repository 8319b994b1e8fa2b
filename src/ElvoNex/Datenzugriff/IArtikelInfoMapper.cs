using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Artikel zu EANs (aean mit agru).
    /// </summary>
    public interface IArtikelInfoMapper
    {
        void InitialisiereMapper(IDbZugriff dbZugriff);

        /// <summary>
        /// Die gespeicherten EANs, die ohne führende Nullen einer der EANs gleichen, mit ihrem
        /// Artikel.
        /// </summary>
        IList<ArtikelInfo> HoleFuerEans(ServerParameter parameter, IList<string> eans);
    }
}
