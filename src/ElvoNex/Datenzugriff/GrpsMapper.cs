using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert die Größen der Größengänge (grps).
    /// </summary>
    public class GrpsMapper : DatenMapper<Grps>, IGrpsMapper
    {
        /// <summary>
        /// Je Größengang eine Zeile (nur grps_gg), bei dem mindestens anzahlGroessen Größen die
        /// Filter erfüllen, also alle gesuchten Größen vorkommen.
        /// </summary>
        public IList<Grps> HolePassendeGroessengaenge(ServerParameter parameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            werte.Add(Abfragen.ErzeugeParameter("@Anzahl", anzahlGroessen));
            return _FuehreSqlStatementAus(parameter, werte.ToArray(), "SELECT grps_gg FROM dbo.grps" + (where.Length > 0 ? " WHERE " + where : string.Empty) +
                " GROUP BY grps_gg HAVING COUNT(*) >= @Anzahl ORDER BY grps_gg");
        }
    }
}
