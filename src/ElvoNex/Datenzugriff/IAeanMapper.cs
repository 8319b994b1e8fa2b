using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der EANs (aean).
    /// </summary>
    public interface IAeanMapper : IDatenMapper<Aean>
    {
        FehlerObjekt LoescheFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Je Ausführung eines EDI-Artikels ohne Bildnamen deren kleinste EAN.
        /// </summary>
        IList<Aean> HoleEdiArtikelOhneBilder(ServerParameter parameter);
    }
}
