using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Zugriff auf die MariaDB-Datenbank der Verbindung "ElvoNex" aus der Konfigurationsdatei.
    /// Ohne Transaktion wird die Verbindung je Befehl geöffnet und geschlossen, in einer
    /// Transaktion bleibt sie bis zum Ende offen. Vor der Ausführung passt PasseSqlAn die T-SQL-
    /// Formen an, die MariaDB nicht kennt.
    /// </summary>
    public class DbZugriff : IDbZugriff
    {
        private readonly string _Verbindungszeichenfolge;
        private MySqlConnection _Verbindung;
        private MySqlTransaction _Transaktion;

        public DbZugriff() : this(ConfigurationManager.ConnectionStrings["ElvoNex"].ConnectionString)
        {
        }

        public DbZugriff(string verbindungszeichenfolge)
        {
            _Verbindungszeichenfolge = verbindungszeichenfolge;
        }

        public IList<T> FuehreAbfrageAus<T>(string sql, IEnumerable<IDataParameter> parameter, Func<IDataRecord, T> erzeuge)
        {
            return _Fuehre(sql, parameter, befehl =>
            {
                var ergebnis = new List<T>();
                using (var leser = befehl.ExecuteReader())
                {
                    while (leser.Read())
                        ergebnis.Add(erzeuge(leser));
                }
                return ergebnis;
            });
        }

        public int FuehreBefehlAus(string sql, IEnumerable<IDataParameter> parameter)
        {
            return _Fuehre(sql, parameter, befehl => befehl.ExecuteNonQuery());
        }

        public object FuehreSkalarAus(string sql, IEnumerable<IDataParameter> parameter)
        {
            return _Fuehre(sql, parameter, befehl => befehl.ExecuteScalar());
        }

        public void BeginneTransaktion()
        {
            _Oeffne();
            _Transaktion = _Verbindung.BeginTransaction();
        }

        public void BestaetigeTransaktion()
        {
            _Transaktion?.Commit();
            _BeendeTransaktion();
        }

        public void VerwerfeTransaktion()
        {
            _Transaktion?.Rollback();
            _BeendeTransaktion();
        }

        public void Dispose()
        {
            if (_Transaktion != null)
                VerwerfeTransaktion();
            _Schliesse();
        }

        /// <summary>
        /// Schreibt die T-SQL-Formen um, die MariaDB nicht kennt: ISNULL(a, b) wird IFNULL(a, b),
        /// CONVERT(INT, x) wird CAST(x AS SIGNED), DATEPART(YEAR, x) wird EXTRACT(YEAR FROM x).
        /// </summary>
        public static string PasseSqlAn(string sql)
        {
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = _ErsetzeFunktion(sql, @"\bCONVERT\s*\(\s*INT\s*,", inhalt => "CAST(" + inhalt + " AS SIGNED)");
            return _ErsetzeFunktion(sql, @"\bDATEPART\s*\(\s*(YEAR|MONTH|DAY)\s*,", inhalt => null);
        }

        /// <summary>
        /// Ersetzt jeden Aufruf, dessen Anfang das Muster trifft, bis zu seiner schließenden
        /// Klammer. Liefert die Ersetzung null, wird daraus EXTRACT(teil FROM inhalt).
        /// </summary>
        private static string _ErsetzeFunktion(string sql, string muster, Func<string, string> ersetzung)
        {
            var regex = new Regex(muster, RegexOptions.IgnoreCase);
            var treffer = regex.Match(sql);
            while (treffer.Success)
            {
                var tiefe = 1;
                var ende = treffer.Index + treffer.Length;
                while (ende < sql.Length && tiefe > 0)
                {
                    if (sql[ende] == '(') tiefe++;
                    if (sql[ende] == ')') tiefe--;
                    ende++;
                }

                var inhalt = sql.Substring(treffer.Index + treffer.Length, ende - 1 - treffer.Index - treffer.Length).Trim();
                var neu = ersetzung(inhalt) ?? "EXTRACT(" + treffer.Groups[1].Value.ToUpperInvariant() + " FROM " + inhalt + ")";
                sql = sql.Substring(0, treffer.Index) + neu + sql.Substring(ende);
                treffer = regex.Match(sql, treffer.Index + neu.Length);
            }
            return sql;
        }

        private TErgebnis _Fuehre<TErgebnis>(string sql, IEnumerable<IDataParameter> parameter, Func<MySqlCommand, TErgebnis> ausfuehren)
        {
            var ohneTransaktion = _Transaktion == null;
            _Oeffne();
            try
            {
                using (var befehl = new MySqlCommand(PasseSqlAn(sql), _Verbindung, _Transaktion))
                {
                    foreach (var p in parameter ?? new IDataParameter[0])
                        befehl.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
                    return ausfuehren(befehl);
                }
            }
            finally
            {
                if (ohneTransaktion)
                    _Schliesse();
            }
        }

        private void _Oeffne()
        {
            if (_Verbindung != null)
                return;
            _Verbindung = new MySqlConnection(_Verbindungszeichenfolge);
            _Verbindung.Open();
        }

        private void _BeendeTransaktion()
        {
            _Transaktion?.Dispose();
            _Transaktion = null;
            _Schliesse();
        }

        private void _Schliesse()
        {
            _Verbindung?.Dispose();
            _Verbindung = null;
        }
    }
}
