/*
 * Reads one tenant's VAT rates, each with the type of its tax code, as a bindable collection.
 */
using System.Collections.ObjectModel;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Mehrwertsteuersätze (mwst) mit dem Typ ihres Kennzeichens (mwkz).
    /// </summary>
    public class MwstMapper : DatenMapper<Mwst>
    {
        public ObservableCollection<Mwst> HoleFuerMandant(ServerParameter parameter)
        {
            // Rows are ordered by the code key, and the inner JOIN leaves out any rate that has no
            // matching mwkz row. The tenant goes in as the @Mandant parameter, not as text in the
            // SQL.
            return new ObservableCollection<Mwst>(_FuehreSqlStatementAus(parameter,
                new[] { Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant) },
                "SELECT mwst_mandant, mwst_key_mwkz, mwst_proz, mwkz_mwst_typ FROM dbo.mwst JOIN dbo.mwkz ON mwkz_key_mwkz = mwst_key_mwkz " +
                "WHERE mwst_mandant = @Mandant ORDER BY mwst_key_mwkz"));
        }
    }
}
