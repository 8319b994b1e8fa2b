/*
 * Every query method goes through _Fuehre, which opens the connection when none is open, rewrites
 * the SQL, copies the parameters onto a new command and runs the given delegate. The fields
 * _Verbindung and _Transaktion carry the only state between calls. A command closes the connection
 * afterwards only if no transaction was running when it started. BeginneTransaktion keeps one
 * connection open for all later commands until BestaetigeTransaktion or VerwerfeTransaktion
 * commits or rolls back and closes it. Dispose rolls back a transaction that is still pending.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Zugriff auf die MariaDB-Datenbank der Verbindung "ElvoNex" aus der Konfigurationsdatei.
    /// Ohne Transaktion wird die Verbindung je Befehl geöffnet und geschlossen, in einer
    /// Transaktion bleibt sie bis zum Ende offen. Vor der Ausführung passt PasseSqlAn die T-SQL-
    /// Formen an, die MariaDB nicht kennt. Steht Anwendungsdaten.DbVerbindung beim Öffnen auf Odbc,
    /// geht der Zugriff über ODBC (Verbindung "ElvoNexOdbc"); benannte Parameter werden dann zu
    /// Platzhaltern ? in der Reihenfolge ihres Auftretens.
    /// </summary>
    public class DbZugriff : IDbZugriff
    {
        private readonly string _Verbindungszeichenfolge;
        /// <summary>
        /// Null means no open connection; _Oeffne creates one only in that case, so commands inside
        /// a transaction share it.
        /// </summary>
        private DbConnection _Verbindung;
        /// <summary>
        /// Non-null only between BeginneTransaktion and its commit or rollback; _Fuehre reads it to
        /// decide whether to close the connection afterwards.
        /// </summary>
        private DbTransaction _Transaktion;

        public DbZugriff() : this(ConfigurationManager.ConnectionStrings["ElvoNex"].ConnectionString)
        {
        }

        public DbZugriff(string verbindungszeichenfolge)
        {
            _Verbindungszeichenfolge = verbindungszeichenfolge;
        }

        /// <summary>
        /// The reader is read to the end inside _Fuehre, so the connection can be closed before the
        /// list is returned; erzeuge is called once for each row.
        /// </summary>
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
            // Without a transaction this commits nothing and only closes the connection.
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
        /// CONVERT(INT, x) wird CAST(x AS SIGNED), DATEPART(YEAR, x) wird EXTRACT(YEAR FROM x); das
        /// Schema dbo (dbo.tabelle) ist wie beim SQL Server das der verbundenen Datenbank.
        /// </summary>
        public static string PasseSqlAn(string sql)
        {
            // The lookahead keeps the name that follows, so "dbo.agru" becomes "agru".
            sql = Regex.Replace(sql, @"\bdbo\.(?=\w)", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = _ErsetzeFunktion(sql, @"\bCONVERT\s*\(\s*INT\s*,", inhalt => "CAST(" + inhalt + " AS SIGNED)");
            // The replacement returns null, so _ErsetzeFunktion builds the EXTRACT form from the
            // captured part: "DATEPART(YEAR, x)" becomes "EXTRACT(YEAR FROM x)".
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
                // Depth starts at 1 for the opening parenthesis already matched; for "CONVERT(INT,
                // IFNULL(x,0))" it goes to 2 and back to 1, then reaches 0 at the last ")", and
                // ende stops just past it.
                var tiefe = 1;
                var ende = treffer.Index + treffer.Length;
                while (ende < sql.Length && tiefe > 0)
                {
                    if (sql[ende] == '(') tiefe++;
                    if (sql[ende] == ')') tiefe--;
                    ende++;
                }

                // The length leaves out the closing parenthesis, so inhalt is only the argument,
                // "IFNULL(x,0)" in the example, which becomes "CAST(IFNULL(x,0) AS SIGNED)".
                var inhalt = sql.Substring(treffer.Index + treffer.Length, ende - 1 - treffer.Index - treffer.Length).Trim();
                var neu = ersetzung(inhalt) ?? "EXTRACT(" + treffer.Groups[1].Value.ToUpperInvariant() + " FROM " + inhalt + ")";
                sql = sql.Substring(0, treffer.Index) + neu + sql.Substring(ende);
                // The search goes on after the inserted text, so the new CAST or EXTRACT is not
                // matched again.
                treffer = regex.Match(sql, treffer.Index + neu.Length);
            }
            return sql;
        }

        private TErgebnis _Fuehre<TErgebnis>(string sql, IEnumerable<IDataParameter> parameter, Func<DbCommand, TErgebnis> ausfuehren)
        {
            // Read before _Oeffne because the finally block must know whether this call alone owns
            // the connection.
            var ohneTransaktion = _Transaktion == null;
            _Oeffne();
            try
            {
                using (var befehl = _Verbindung.CreateCommand())
                {
                    befehl.Transaction = _Transaktion;
                    // A null parameter list counts as empty; the copy leaves the caller's list
                    // untouched when ODBC reorders it.
                    var werte = new List<IDataParameter>(parameter ?? new IDataParameter[0]);
                    // The rewrite comes first because the ODBC placeholder step reads the
                    // rewritten CommandText.
                    befehl.CommandText = PasseSqlAn(sql);
                    if (_Verbindung is OdbcConnection)
                        werte = _OrdnePositionsparameterZu(befehl, werte);
                    foreach (var p in werte)
                    {
                        var neu = befehl.CreateParameter();
                        neu.ParameterName = p.ParameterName;
                        neu.Value = p.Value ?? DBNull.Value;
                        befehl.Parameters.Add(neu);
                    }
                    return ausfuehren(befehl);
                }
            }
            finally
            {
                if (ohneTransaktion)
                    _Schliesse();
            }
        }

        /// <summary>
        /// ODBC kennt nur Platzhalter ?: jeder Name @x außerhalb von Zeichenketten wird ersetzt,
        /// und sein Wert kommt an dieser Stelle in die Parameterliste (mehrfach, wenn der Name
        /// mehrfach vorkommt).
        /// </summary>
        private static List<IDataParameter> _OrdnePositionsparameterZu(DbCommand befehl, List<IDataParameter> werte)
        {
            var geordnet = new List<IDataParameter>();
            var sql = new StringBuilder();
            var text = befehl.CommandText;
            char? zeichenkette = null;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (zeichenkette != null)
                {
                    if (c == zeichenkette)
                        zeichenkette = null;
                    sql.Append(c);
                    continue;
                }
                // Text inside quotes or backticks is copied unchanged until the same quote
                // character appears again, so an "@" in a literal is never taken as a parameter.
                if (c == '\'' || c == '"' || c == '`')
                {
                    zeichenkette = c;
                    sql.Append(c);
                    continue;
                }
                // A name preceded by "@" is ignored, so a system variable such as "@@x" stays as
                // written.
                var name = c == '@' && (i == 0 || text[i - 1] != '@') ? Regex.Match(text.Substring(i), @"^@\w+").Value : string.Empty;
                // A name with no matching parameter (case-insensitive) is left in the text.
                var wert = name.Length > 0 ? werte.Find(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)) : null;
                if (wert == null)
                {
                    sql.Append(c);
                    continue;
                }
                geordnet.Add(wert);
                sql.Append('?');
                // Skips the rest of the name; "a=@k AND b=@k" becomes "a=? AND b=?" with the value
                // of @k added twice.
                i += name.Length - 1;
            }
            befehl.CommandText = sql.ToString();
            return geordnet;
        }

        private void _Oeffne()
        {
            if (_Verbindung != null)
                return;
            // The setting is read when the connection opens, so changing it affects only later
            // connections; the ODBC branch ignores the connection string given to the constructor.
            _Verbindung = Anwendungsdaten.DbVerbindung == DatenbankVerbindung.Odbc
                ? (DbConnection)new OdbcConnection(ConfigurationManager.ConnectionStrings["ElvoNexOdbc"].ConnectionString)
                : new MySqlConnection(_ErgaenzeServerUndDatenbank(_Verbindungszeichenfolge));
            _Verbindung.Open();
        }

        private static string _ErgaenzeServerUndDatenbank(string verbindungszeichenfolge)
        {
            // With only DbServer set, just the server is replaced and the database from the string
            // stays.
            if (string.IsNullOrEmpty(Anwendungsdaten.DbServer) && string.IsNullOrEmpty(Anwendungsdaten.DbName))
                return verbindungszeichenfolge;
            var verbindung = new MySqlConnectionStringBuilder(verbindungszeichenfolge);
            verbindung.Server = string.IsNullOrEmpty(Anwendungsdaten.DbServer) ? verbindung.Server : Anwendungsdaten.DbServer;
            verbindung.Database = string.IsNullOrEmpty(Anwendungsdaten.DbName) ? verbindung.Database : Anwendungsdaten.DbName;
            return verbindung.ConnectionString;
        }

        private void _BeendeTransaktion()
        {
            // After a commit or rollback the connection is closed too, so the next command opens a
            // fresh one.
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
