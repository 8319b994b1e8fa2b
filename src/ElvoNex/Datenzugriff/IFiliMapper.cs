using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Filialen (Tabelle fili).
    /// </summary>
    public interface IFiliMapper : IDatenMapper<Fili>
    {
        /// <summary>
        /// Die Filialen mit dieser GLN (fili_ilnummer).
        /// </summary>
        IList<Fili> HoleFuerIln(ServerParameter parameter, string iln);
    }
}
