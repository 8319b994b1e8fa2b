/*
 * Generic table mapper. The table name is the lowercase type name, and the table's column list is
 * read from information_schema once and cached. Reading and writing both match columns to public
 * properties by name, ignoring case. Reads go through _ErstelleWhere, which adds the mandant
 * condition and turns filter criteria into parameterized conditions, and then through
 * _FuehreSqlStatementAus, which maps each row with ErzeugeDatenObjektAus. Writes go through
 * Speichere, which chooses INSERT, UPDATE or DELETE from the element's status and then resets it.
 * _Wandle converts values from the database and from the mandant into property types.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper einer Tabelle, benannt nach dem Datenobjekt (Aean: Tabelle aean). Spalten und
    /// Eigenschaften werden über den Namen zugeordnet. Hat die Tabelle eine Spalte
    /// &lt;tabelle&gt;_mandant, liest und schreibt er nur für ServerParameter.Mandant.
    /// Gespeichert wird nach Status über den Primärschlüssel der Tabelle.
    /// </summary>
    public class DatenMapper<T> : IDatenMapper<T> where T : class
    {
        /// <summary>
        /// The field is static in a generic class, so each T has its own dictionary. The columns
        /// are read once per T in the process, and later schema changes are not seen by it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IList<Spalte>> _Tabellenaufbau = new ConcurrentDictionary<string, IList<Spalte>>();

        protected readonly string _Tabelle;
        protected string _SqlSelectAlle;

        public DatenMapper() : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>())
        {
        }

        public DatenMapper(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
            // Table name from the type name: Aean gives "aean". For AuftragszeilenMapper<T> it is
            // the name of T.
            _Tabelle = typeof(T).Name.ToLowerInvariant();
            // Called from the constructor, so an override runs before the body of a derived
            // constructor has set that class's fields.
            _DefiniereGenerierteSqlStatements();
        }

        /// <summary>
        /// InitialisiereMapper can replace the access after construction. The cached column list
        /// stays as it is.
        /// </summary>
        protected IDbZugriff _DbZugriff { get; private set; }

        public IDbZugriff DbZugriff => _DbZugriff;

        public void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        protected virtual void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle = "SELECT * FROM dbo." + _Tabelle;
        }

        public ObservableCollection<T> HoleAlle(ServerParameter parameter)
        {
            // An empty criteria list still yields the mandant condition when the table has that
            // column.
            return HoleAlleFuerFilter(parameter, new List<Filterkriterium>());
        }

        public ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            // With no mandant column and no criteria, where is empty and the statement has no
            // WHERE clause.
            var sql = "SELECT * FROM dbo." + _Tabelle + (where.Length > 0 ? " WHERE " + where : string.Empty);
            return new ObservableCollection<T>(_FuehreSqlStatementAus(parameter, werte.ToArray(), sql));
        }

        public FehlerObjekt SpeichereListe(ServerParameter parameter, IList<T> liste)
        {
            var fehler = new FehlerObjekt();
            // A null list saves nothing and returns an empty FehlerObjekt. Errors from every
            // element are collected, and the loop does not stop at the first one.
            foreach (var element in liste ?? new List<T>())
                fehler.AddRange(Speichere(parameter, element));
            return fehler;
        }

        /// <summary>
        /// Neu: INSERT (ein Schlüssel mit AUTO_INCREMENT und Wert 0 wird von der Datenbank
        /// vergeben und in das Objekt und EingefuegterSchluessel übernommen), Geaendert: UPDATE,
        /// Geloescht: DELETE, jeweils über den Primärschlüssel. Danach ist das Objekt unverändert.
        /// </summary>
        public virtual FehlerObjekt Speichere(ServerParameter parameter, T element)
        {
            var fehler = new FehlerObjekt();
            var abbildung = element as IAbbildung;
            // Objects that do not implement IAbbildung have no status and are skipped without a
            // message.
            if (abbildung == null || abbildung.Status == ElementStatus.Unveraendert)
                return fehler;

            // Only columns with a property of the same name take part. GENERATED columns have no
            // property in the cache, so they are never written.
            var spalten = _HoleSpalten().Where(s => s.Eigenschaft != null).ToList();
            var mandant = spalten.FirstOrDefault(s => s.Name == _Tabelle + "_mandant");
            if (mandant != null)
                mandant.Eigenschaft.SetValue(element, _Wandle(parameter.Mandant, mandant.Eigenschaft.PropertyType));

            var schluessel = spalten.Where(s => s.IstSchluessel).ToList();
            // Parameter names follow the position in spalten, so the third column is @p2.
            // zuweisung and the INSERT look names up the same way, which lets one parameter list
            // serve INSERT, UPDATE and DELETE. Enum values go in as int.
            var werte = spalten.Select((s, i) => Abfragen.ErzeugeParameter("@p" + i, _DbWert(s.Eigenschaft.GetValue(element)))).ToList();
            Func<Spalte, string> zuweisung = s => s.Name + " = @p" + spalten.IndexOf(s);
            var bedingung = string.Join(" AND ", schluessel.Select(zuweisung));
            // Without a key column, an UPDATE or DELETE would have no condition, so both are
            // refused with a message. Neu needs no key.
            if (abbildung.Status != ElementStatus.Neu && !schluessel.Any())
            {
                fehler.Add("Die Tabelle " + _Tabelle + " hat keinen Primärschlüssel im Datenobjekt.");
                return fehler;
            }

            switch (abbildung.Status)
            {
                case ElementStatus.Neu:
                    // The auto-increment column is left out of the INSERT when it has no property
                    // or its value is 0 (null counts as 0), so the database assigns it. A nonzero
                    // value is inserted as given. The check uses the full column list, so an auto
                    // column without a property is found too.
                    var auto = _HoleSpalten().FirstOrDefault(s => s.IstAutoWert && (s.Eigenschaft == null || Convert.ToDecimal(s.Eigenschaft.GetValue(element) ?? 0) == 0));
                    var eingefuegt = spalten.Where(s => s != auto).ToList();
                    _DbZugriff.FuehreBefehlAus("INSERT INTO dbo." + _Tabelle + " (" + string.Join(", ", eingefuegt.Select(s => s.Name)) +
                        ") VALUES (" + string.Join(", ", eingefuegt.Select(s => "@p" + spalten.IndexOf(s))) + ")", werte);
                    if (auto != null)
                    {
                        // The new key is written into the property if there is one, and is also
                        // returned as text in EingefuegterSchluessel.
                        var neuerSchluessel = _DbZugriff.FuehreSkalarAus("SELECT LAST_INSERT_ID()", null);
                        auto.Eigenschaft?.SetValue(element, _Wandle(neuerSchluessel, auto.Eigenschaft.PropertyType));
                        fehler.EingefuegterSchluessel = Convert.ToString(neuerSchluessel);
                    }
                    break;
                case ElementStatus.Geaendert:
                    // Every non-key column of the object is written, not only the changed ones.
                    _DbZugriff.FuehreBefehlAus("UPDATE dbo." + _Tabelle + " SET " + string.Join(", ", spalten.Where(s => !s.IstSchluessel).Select(zuweisung)) +
                        " WHERE " + bedingung, werte);
                    break;
                case ElementStatus.Geloescht:
                    _DbZugriff.FuehreBefehlAus("DELETE FROM dbo." + _Tabelle + " WHERE " + bedingung, werte);
                    break;
            }

            // Reached only after the command returned. If a command throws, the status stays as it
            // was.
            abbildung.Status = ElementStatus.Unveraendert;
            return fehler;
        }

        /// <summary>
        /// Findet der Filter eine Zeile, übernimmt das Element deren Primärschlüssel und ändert sie;
        /// sonst wird es eingefügt.
        /// </summary>
        public FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, T element, IList<Filterkriterium> filterkriterien)
        {
            // Only the first found row is used. With an empty filter, that is the first row of the
            // mandant.
            var vorhanden = HoleAlleFuerFilter(parameter, filterkriterien).FirstOrDefault();
            if (vorhanden != null)
            {
                // Copying the key values makes the following UPDATE address the found row.
                foreach (var schluessel in _HoleSpalten().Where(s => s.IstSchluessel && s.Eigenschaft != null))
                    schluessel.Eigenschaft.SetValue(element, schluessel.Eigenschaft.GetValue(vorhanden));
            }
            // An element without IAbbildung gets no status, and Speichere then leaves it unsaved.
            if (element is IAbbildung abbildung)
                abbildung.Status = vorhanden != null ? ElementStatus.Geaendert : ElementStatus.Neu;
            return Speichere(parameter, element);
        }

        protected IList<T> _FuehreSqlStatementAus(ServerParameter parameter, IDataParameter[] werte, string sql)
        {
            return _DbZugriff.FuehreAbfrageAus(sql, werte, ErzeugeDatenObjektAus);
        }

        /// <summary>
        /// Überträgt jede Spalte in die Eigenschaft gleichen Namens; das Objekt ist unverändert.
        /// </summary>
        public virtual T ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // T needs a public parameterless constructor. Columns without a writable property of
            // the same name, such as a join alias with no matching property, are ignored.
            var element = Activator.CreateInstance<T>();
            for (var i = 0; i < datensatz.FieldCount; i++)
            {
                var eigenschaft = typeof(T).GetProperty(datensatz.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (eigenschaft != null && eigenschaft.CanWrite)
                    eigenschaft.SetValue(element, _Wandle(datensatz.GetValue(i), eigenschaft.PropertyType));
            }

            // Freshly read objects count as Unveraendert, so Speichere ignores them until their
            // status is set.
            if (element is IAbbildung abbildung)
                abbildung.Status = ElementStatus.Unveraendert;
            return element;
        }

        protected TWert _ErmittleWert<TWert>(IDataRecord datensatz, string spalte)
        {
            // GetOrdinal throws for an unknown column. NULL becomes the default for non-nullable
            // value types and null otherwise.
            return (TWert)_Wandle(datensatz.GetValue(datensatz.GetOrdinal(spalte)), typeof(TWert));
        }

        /// <summary>
        /// Baut die WHERE-Bedingung: der Mandant, dann jedes Kriterium mit UND. Ein Kriterium mit
        /// FilterListe wird eine Klammer, ihre Glieder bei Oder, FilterListe, MitFilterListe und
        /// GruppierenBeginn mit ODER verknüpft, sonst mit UND; aufeinanderfolgende einfache Oder-Kriterien bilden
        /// ebenso eine ODER-Klammer. Jeder Wert geht als Parameter ein.
        /// </summary>
        protected string _ErstelleWhere(ServerParameter parameter, IList<Filterkriterium> filterkriterien, List<IDataParameter> werte)
        {
            var teile = new List<string>();
            // The condition is added only when the cached column list holds <table>_mandant, e.g.
            // bkop_mandant = @Mandant for bkop.
            if (_HoleSpalten().Any(s => s.Name == _Tabelle + "_mandant"))
            {
                teile.Add(_Tabelle + "_mandant = @Mandant");
                werte.Add(Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant));
            }

            var oderGruppe = new List<string>();
            foreach (var kriterium in filterkriterien ?? new List<Filterkriterium>())
            {
                // Simple Oder criteria are buffered, and any other criterion first closes the
                // buffer. For example, A, Oder B, Oder C, D gives "A AND (B OR C) AND D", and a
                // lone Oder x gives "(x)".
                if (kriterium.Filtertyp == Filtertyp.Oder && kriterium.FilterListe == null)
                {
                    oderGruppe.Add(_ErstelleBedingung(kriterium, werte));
                    continue;
                }
                _SchliesseOderGruppe(teile, oderGruppe);
                teile.Add(_ErstelleBedingung(kriterium, werte));
            }
            // Closes an Oder group that stands at the end of the list.
            _SchliesseOderGruppe(teile, oderGruppe);
            return string.Join(" AND ", teile);
        }

        /// <summary>
        /// Aufeinanderfolgende einfache Kriterien mit Oder bilden eine Klammer, deren Glieder mit
        /// ODER verknüpft sind (lief_ilnummer = a ODER lief_ilnummer = b).
        /// </summary>
        private static void _SchliesseOderGruppe(List<string> teile, List<string> oderGruppe)
        {
            if (oderGruppe.Any())
                teile.Add("(" + string.Join(" OR ", oderGruppe) + ")");
            oderGruppe.Clear();
        }

        private static string _ErstelleBedingung(Filterkriterium kriterium, List<IDataParameter> werte)
        {
            // An empty FilterListe counts as none and falls through to a simple condition. Nested
            // lists recurse, each adding its own parentheses.
            if (kriterium.FilterListe != null && kriterium.FilterListe.Any())
            {
                var oder = kriterium.Filtertyp == Filtertyp.Oder || kriterium.Filtertyp == Filtertyp.FilterListe || kriterium.Filtertyp == Filtertyp.MitFilterListe || kriterium.Filtertyp == Filtertyp.GruppierenBeginn;
                return "(" + string.Join(oder ? " OR " : " AND ", kriterium.FilterListe.Select(k => _ErstelleBedingung(k, werte))) + ")";
            }

            if (kriterium.Operator == Operator.IstNull || kriterium.Operator == Operator.IstNichtNull)
                return kriterium.Tabellenfeld + " " + kriterium.Operator;

            // Für IN darf der Wert auch eine Liste als Text sein ("5,0").
            var liste = kriterium.Wert is IEnumerable && !(kriterium.Wert is string)
                ? ((IEnumerable)kriterium.Wert).Cast<object>().ToList()
                : kriterium.Operator == Operator.SelectIn && kriterium.Wert is string
                    ? ((string)kriterium.Wert).Split(',').Select(x => (object)x.Trim()).ToList()
                    : new List<object> { kriterium.Wert };
            var namen = liste.Select(wert =>
            {
                // Names come from werte.Count, so they stay unique across the whole statement.
                // With @Mandant already added, the first filter value is @f1, the next @f2.
                var name = "@f" + werte.Count;
                werte.Add(Abfragen.ErzeugeParameter(name, _DbWert(_AlsDatumWennJahr(kriterium.Tabellenfeld, wert))));
                return name;
            }).ToList();

            if (kriterium.Operator == Operator.SelectIn)
                return namen.Any() ? kriterium.Tabellenfeld + " IN (" + string.Join(", ", namen) + ")" : "1 = 0";

            // Other operators use only the first value, e.g. feld = @f1.
            return kriterium.Tabellenfeld + " " + kriterium.Operator + " " + namen.First();
        }

        private IList<Spalte> _HoleSpalten()
        {
            // On first use for a table, this runs a query through the current _DbZugriff.
            // DATABASE() limits the query to the current database of that connection. Columns keep
            // their table order.
            return _Tabellenaufbau.GetOrAdd(_Tabelle, tabelle => _DbZugriff.FuehreAbfrageAus(
                "SELECT COLUMN_NAME, COLUMN_KEY, EXTRA FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @Tabelle ORDER BY ORDINAL_POSITION",
                new[] { Abfragen.ErzeugeParameter("@Tabelle", tabelle) },
                datensatz => new Spalte
                {
                    Name = datensatz.GetString(0),
                    IstSchluessel = datensatz.GetString(1) == "PRI",
                    IstAutoWert = datensatz.GetString(2).Contains("auto_increment"),
                    // Berechnete Spalten (GENERATED) werden nie geschrieben.
                    Eigenschaft = datensatz.GetString(2).Contains("GENERATED") ? null : typeof(T).GetProperty(datensatz.GetString(0), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                }));
        }

        /// <summary>
        /// Wie beim SQL Server gilt eine Jahreszahl als Text ("2024") im Vergleich mit einer
        /// Datumsspalte als der 1. Januar dieses Jahres (MariaDB läse sie als ungültiges Datum).
        /// </summary>
        private static object _AlsDatumWennJahr(string feld, object wert)
        {
            // Only a four-character text that parses as an int and targets a DateTime or DateTime?
            // property becomes a date. A field name that matches no property of T, such as a
            // column of a joined table, leaves the value unchanged.
            var typ = typeof(T).GetProperty(feld, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.PropertyType;
            return (typ == typeof(DateTime) || typ == typeof(DateTime?)) && wert is string text && text.Length == 4 && int.TryParse(text, out var jahr)
                ? new DateTime(jahr, 1, 1)
                : wert;
        }

        private static object _DbWert(object wert)
        {
            // Enums go to the database as int, and _Wandle turns them back with Enum.ToObject.
            return wert is Enum ? Convert.ToInt32(wert) : wert;
        }

        private static object _Wandle(object wert, Type ziel)
        {
            var typ = Nullable.GetUnderlyingType(ziel) ?? ziel;
            // NULL becomes the default for non-nullable value types (0, false, DateTime.MinValue)
            // and null for reference types and Nullable types.
            if (wert == null || wert is DBNull)
                return ziel.IsValueType && Nullable.GetUnderlyingType(ziel) == null ? Activator.CreateInstance(ziel) : null;
            if (typ.IsEnum)
                return Enum.ToObject(typ, Convert.ToInt32(wert));
            // A value already of the target type passes through unchanged. Otherwise
            // Convert.ChangeType converts it, e.g. a long key into an int property, which throws
            // if the value does not fit.
            return typ.IsInstanceOfType(wert) ? wert : Convert.ChangeType(wert, typ);
        }

        /// <summary>
        /// One cached column. Eigenschaft is null when T has no property of that name or the column
        /// is GENERATED.
        /// </summary>
        private class Spalte
        {
            public string Name;
            public bool IstSchluessel;
            public bool IstAutoWert;
            public PropertyInfo Eigenschaft;
        }
    }
}
