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
    }
}
