using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.WebKatalog
{
    /// <summary>
    /// Fills in the article numbers of the selected articles, looked up by EAN.
    /// </summary>
    public interface IArtikelnummerZuweiser
    {
        /// <summary>Sucht die Artikelnummern zu den EANs der übergebenen Artikel.</summary>
        void SucheArtikelNummerZuEan(ServerParameter parameter, IList<AuswahlArtikel> liste);
    }
}
