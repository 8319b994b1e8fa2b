/*
 * Reads rows of one order line table, named after the type argument, filtered by the usual
 * DatenMapper criteria. It adds a condition on whether a bpla row with a non-empty supplier order
 * number exists for the same bestnr and lfd_nr.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Auftragszeilen (bpar, bpag, bafs); die Tabelle hat die Spalten
    /// &lt;t&gt;_bestnr und &lt;t&gt;_lfd_nr.
    /// </summary>
    public class AuftragszeilenMapper<T> : DatenMapper<T>, IAuftragszeilenMapper<T> where T : class
    {
        public ObservableCollection<T> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant)
        {
            var werte = new List<IDataParameter>();
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            // The subquery is correlated through the outer table's columns <table>_bestnr and
            // <table>_lfd_nr. It binds its own mandant parameter, because the outer WHERE contains
            // @Mandant only when the table has a mandant column.
            var bpla = "SELECT 1 FROM dbo.bpla WHERE bpla_mandant = @BplaMandant AND bpla_bestnr = " + _Tabelle + "_bestnr AND bpla_lfd_nr = " +
                _Tabelle + "_lfd_nr AND bpla_auftragsnr_lieferant IS NOT NULL AND bpla_auftragsnr_lieferant <> ''";
            werte.Add(Abfragen.ErzeugeParameter("@BplaMandant", parameter.Mandant));
            string bedingung;
            // With null, only rows that have no bpla row carrying any supplier order number are
            // kept. Otherwise, only rows whose bpla row carries exactly the given number are kept.
            // An empty string is not null, so it takes the EXISTS branch, and because the subquery
            // excludes '', it matches nothing.
            if (auftragsNrLieferant == null)
            {
                bedingung = "NOT EXISTS (" + bpla + ")";
            }
            else
            {
                bedingung = "EXISTS (" + bpla + " AND bpla_auftragsnr_lieferant = @AuftragsNrLieferant)";
                werte.Add(Abfragen.ErzeugeParameter("@AuftragsNrLieferant", auftragsNrLieferant));
            }
            var sql = "SELECT * FROM dbo." + _Tabelle + " WHERE " + (where.Length > 0 ? where + " AND " : string.Empty) + bedingung;
            return new ObservableCollection<T>(_FuehreSqlStatementAus(parameter, werte.ToArray(), sql));
        }
    }
}
