/*
 * Deletes aean rows matching a filter, and reads one EAN row per article variant for EDI articles
 * that have no image name. Both methods build on DatenMapper. The delete uses its WHERE builder,
 * which adds the mandant condition and collects the parameter values.
 */
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest, speichert und löscht die EANs (aean).
    /// </summary>
    public class AeanMapper : DatenMapper<Aean>, IAeanMapper
    {
        public FehlerObjekt LoescheFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            var werte = new List<IDataParameter>();
            // The WHERE text is built before the command runs, because building it fills werte
            // with the mandant and filter parameters that the DELETE then binds.
            _DbZugriff.FuehreBefehlAus("DELETE FROM dbo.aean WHERE " + _ErstelleWhere(parameter, filterkriterien, werte), werte);
            // An empty FehlerObjekt is returned; the number of affected rows is not examined.
            return new FehlerObjekt();
        }

        public IList<Aean> HoleEdiArtikelOhneBilder(ServerParameter parameter)
        {
            // The correlated subquery keeps only the row with the smallest aean_ean13 per agru and
            // aaus key. This way each variant appears once, even when it has several EANs.
            return _FuehreSqlStatementAus(parameter, new[] { Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant) },
                "SELECT e.* FROM dbo.aean e " +
                "JOIN dbo.agru g ON g.agru_mandant = e.aean_mandant AND g.agru_key_agru = e.aean_key_agru " +
                "JOIN dbo.aaus a ON a.aaus_mandant = e.aean_mandant AND a.aaus_key_agru = e.aean_key_agru AND a.aaus_key_aaus = e.aean_key_aaus " +
                "WHERE e.aean_mandant = @Mandant AND g.agru_edi_artikel = 1 AND (a.aaus_bild_name IS NULL OR a.aaus_bild_name = '') " +
                "AND e.aean_ean13 = (SELECT MIN(x.aean_ean13) FROM dbo.aean x WHERE x.aean_mandant = e.aean_mandant " +
                "AND x.aean_key_agru = e.aean_key_agru AND x.aean_key_aaus = e.aean_key_aaus) " +
                "ORDER BY e.aean_key_agru, e.aean_key_aaus");
        }
    }
}
