using System;
using System.Collections.Generic;
using System.Data;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest die Referenzgrößengänge (frgg).
    /// </summary>
    public class FrggMapper : DatenMapper<Frgg>, IFrggMapper
    {
        /// <summary>
        /// Je Größengang eine Zeile (frgg_gg, frgg_refgg, frgg_herkunft), bei dem mindestens
        /// anzahlGroessen Größen die Filter erfüllen, also alle gesuchten Größen vorkommen.
        /// </summary>
        public IList<Frgg> HolePassendeGroessengaenge(ServerParameter parameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            werte.Add(Abfragen.ErzeugeParameter("@Anzahl", anzahlGroessen));
            return _FuehreSqlStatementAus(parameter, werte.ToArray(), "SELECT frgg_gg, frgg_refgg, frgg_herkunft FROM dbo.frgg" +
                (where.Length > 0 ? " WHERE " + where : string.Empty) +
                " GROUP BY frgg_gg, frgg_refgg, frgg_herkunft HAVING COUNT(*) >= @Anzahl ORDER BY frgg_gg");
        }

        public bool GibtEsDenGroessengang(ServerParameter parameter, string groessengang)
        {
            return Convert.ToInt32(_DbZugriff.FuehreSkalarAus("SELECT COUNT(*) FROM dbo.frgg WHERE frgg_gg = @Gg",
                new[] { Abfragen.ErzeugeParameter("@Gg", groessengang) })) > 0;
        }
    }
}
