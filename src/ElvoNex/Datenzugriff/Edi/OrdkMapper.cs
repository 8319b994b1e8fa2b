using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Die eingelesenen Auftragsbestätigungen (Tabelle ordk).
    /// </summary>
    public class OrdkMapper : DatenMapper<Ordk>, IOrdkMapper
    {
        /// <summary>
        /// Die Anzahl der Nachrichten je ordk_status, die die Filter treffen; die Sortierung wird
        /// an die Abfrage angehängt (" ORDER BY ordk_status").
        /// </summary>
        public Dictionary<byte, int> ErmittleOrdRspStatus(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string sortierung)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            var sql = "SELECT ordk_status, COUNT(*) FROM dbo.ordk" + (where.Length > 0 ? " WHERE " + where : string.Empty) +
                " GROUP BY ordk_status" + (sortierung ?? string.Empty);
            return _DbZugriff.FuehreAbfrageAus(sql, werte, d => new KeyValuePair<byte, int>(Convert.ToByte(d.GetValue(0)), Convert.ToInt32(d.GetValue(1))))
                .ToDictionary(e => e.Key, e => e.Value);
        }
    }
}
