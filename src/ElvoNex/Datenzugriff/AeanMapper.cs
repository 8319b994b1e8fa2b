using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest, speichert und löscht die EANs (aean).
    /// </summary>
    public class AeanMapper : DatenMapper<Aean>, IAeanMapper
    {
        public FehlerObjekt LoescheFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            var werte = new List<IDataParameter>();
            _DbZugriff.FuehreBefehlAus("DELETE FROM dbo.aean WHERE " + _ErstelleWhere(parameter, filterkriterien, werte), werte);
            return new FehlerObjekt();
        }
    }
}
