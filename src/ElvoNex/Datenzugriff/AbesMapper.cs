/*
 * Reads rows of the abes table for the caller's mandant through DatenMapper's query helper, which
 * maps each result row onto an Abes object by column name. HoleAlleNosDaten restricts the rows to
 * one supplier key through the nosl table. The two Ermittle methods share _ErmittleFilialen: they
 * differ only in the SQL condition they append, and both reduce the matching rows to a list of
 * distinct branch keys.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mindest-, Höchst- und Istbestände (Tabelle abes) mit den NOS-Abfragen.
    /// </summary>
    public class AbesMapper : DatenMapper<Abes>, IAbesMapper
    {
        public IList<Abes> HoleAlleNosDaten(ServerParameter parameter, int keyLief)
        {
            // The inner join drops abes rows without a matching nosl row. The extra column
            // nosl_ohne_startvorgang reaches the result only if Abes has a property of that name,
            // because mapping goes by column name.
            const string sql = "SELECT abes.*, nosl_ohne_startvorgang FROM dbo.abes " +
                               "INNER JOIN dbo.nosl ON nosl_mandant = abes_mandant AND nosl_key_agru = abes_key_agru AND nosl_key_aaus = abes_key_aaus " +
                               "WHERE abes_mandant = @Mandant AND nosl_key_lief = @KeyLief " +
                               "ORDER BY abes_key_agru, abes_key_aaus, abes_key_fili, abes_pos_ref";
            return _FuehreSqlStatementAus(parameter, new[]
            {
                Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                Abfragen.ErzeugeParameter("@KeyLief", keyLief)
            }, sql);
        }

        public IList<int> ErmittleBereitsBelieferteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            // A branch counts here only when abes_m_eingang is positive. The Disponierte variant
            // also accepts abes_m_bestellt > 0, so its result contains every branch returned here.
            return _ErmittleFilialen(parameter, keyAgru, keyAaus, "abes_m_eingang > 0");
        }

        public IList<int> ErmittleBereitsDisponierteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            return _ErmittleFilialen(parameter, keyAgru, keyAaus, "(abes_m_bestellt > 0 OR abes_m_eingang > 0)");
        }

        private IList<int> _ErmittleFilialen(ServerParameter parameter, int keyAgru, byte keyAaus, string bedingung)
        {
            string sql = "SELECT * FROM dbo.abes WHERE abes_mandant = @Mandant AND abes_key_agru = @KeyAgru AND abes_key_aaus = @KeyAaus AND " + bedingung;
            // Several abes rows can belong to one branch, so Distinct keeps each key once. The
            // query has no ORDER BY, so the order of the list follows what the database returns.
            return _FuehreSqlStatementAus(parameter, new[]
            {
                Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                Abfragen.ErzeugeParameter("@KeyAgru", keyAgru),
                Abfragen.ErzeugeParameter("@KeyAaus", keyAaus)
            }, sql).Select(a => a.abes_key_fili).Distinct().ToList();
        }
    }
}
