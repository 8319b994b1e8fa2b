/*
 * Reads the supplier NOS settings that match a filter list, each row carrying the supplier's short
 * name and ILN from lief.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Die NOS-Einstellungen der Lieferanten (Tabelle nose), gelesen mit lief_kurz und
    /// lief_ilnummer des Lieferanten.
    /// </summary>
    public class NoseMapper : DatenMapper<Nose>, INoseMapper
    {
        public ObservableCollection<Nose> HoleAlleMitLieferantFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            var werte = new List<IDataParameter>();
            // werte goes to _ErstelleWhere and is later sent with the SQL, so the parameters the
            // condition refers to are expected in it.
            var where = _ErstelleWhere(parameter, filterkriterien, werte);
            // The LEFT JOIN keeps settings without a matching supplier, whose lief columns are
            // then null. An empty condition drops the WHERE, so every nose row is returned.
            var sql = "SELECT nose.*, lief_kurz, lief_ilnummer FROM dbo.nose " +
                      "LEFT JOIN dbo.lief ON lief_mandant = nose_mandant AND lief_key_lief = nose_key_lief" +
                      (where.Length > 0 ? " WHERE " + where : string.Empty) +
                      " ORDER BY nose_key_lief";
            return new ObservableCollection<Nose>(_FuehreSqlStatementAus(parameter, werte.ToArray(), sql));
        }
    }
}
