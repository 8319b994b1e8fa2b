/*
 * Looks up articles for a list of EANs in a single query. The database strips leading zeros from
 * the stored EANs before comparing, and the rows are mapped by column name onto ArtikelInfo
 * objects.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Artikel zu EANs: aean mit agru des Mandanten, verglichen ohne führende Nullen.
    /// </summary>
    public class ArtikelInfoMapper : DatenMapper<ArtikelInfo>, IArtikelInfoMapper
    {
        public IList<ArtikelInfo> HoleFuerEans(ServerParameter parameter, IList<string> eans)
        {
            // Null or empty input returns an empty list without running a query, so the IN list
            // below never ends up empty.
            if (eans == null || eans.Count == 0)
            {
                return new List<ArtikelInfo>();
            }
            var werte = new List<IDataParameter> { Abfragen.ErzeugeParameter("@mandant", parameter.Mandant) };
            var namen = new List<string>();
            // Each EAN gets its own numbered parameter: two EANs give @ean0 and @ean1 and the
            // condition IN (@ean0, @ean1). Only the stored side is trimmed, so an input EAN that
            // still carries leading zeros finds nothing.
            for (var i = 0; i < eans.Count; i++)
            {
                namen.Add("@ean" + i);
                werte.Add(Abfragen.ErzeugeParameter("@ean" + i, eans[i]));
            }
            // agru_artnr is cast to text and given the alias agru_anr, so it maps by name onto a
            // property of that name.
            var sql = "SELECT TRIM(LEADING '0' FROM aean_ean13) AS aean_ean13_bereinigt, aean_key_agru, aean_key_aaus, CAST(agru_artnr AS CHAR) AS agru_anr"
                      + " FROM dbo.aean JOIN dbo.agru ON agru_mandant = aean_mandant AND agru_key_agru = aean_key_agru"
                      + " WHERE aean_mandant = @mandant AND TRIM(LEADING '0' FROM aean_ean13) IN (" + string.Join(", ", namen) + ")"
                      + " ORDER BY aean_key_agru, aean_key_aaus";
            return _FuehreSqlStatementAus(parameter, werte.ToArray(), sql).ToList();
        }
    }
}
