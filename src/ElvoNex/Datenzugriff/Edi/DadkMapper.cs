using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Die eingelesenen Lieferavise (Tabelle dadk).
    /// </summary>
    public class DadkMapper : DatenMapper<Dadk>, IDadkMapper
    {
        /// <summary>
        /// Die Anzahl der Nachrichten je dadk_status, die die Filter treffen; die Sortierung wird
        /// an die Abfrage angehängt (" ORDER BY dadk_status").
        /// </summary>
        public Dictionary<byte, int> ErmittleDesAdvStatus(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string sortierung)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            var sql = "SELECT dadk_status, COUNT(*) FROM dbo.dadk" + (where.Length > 0 ? " WHERE " + where : string.Empty) +
                " GROUP BY dadk_status" + (sortierung ?? string.Empty);
            return _DbZugriff.FuehreAbfrageAus(sql, werte, d => new KeyValuePair<byte, int>(Convert.ToByte(d.GetValue(0)), Convert.ToInt32(d.GetValue(1))))
                .ToDictionary(e => e.Key, e => e.Value);
        }
    }
}
