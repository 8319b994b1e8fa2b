using GlobaleDefinitionen;
using ElvoNex.Datenzugriff;
using System.Collections.Generic;
using Implementationen.EDI.TdImport;

namespace Implementationen.EDI
{
    /// <summary>
    /// Lagert die Default Implementierungen um abgeleitete Klassen nicht unnötig zu belasten.
    /// </summary>
    public class TdSalesReportExportArtikelImplementation : ImplementationenBasis<TdSalesReportExportArtikel, ITdSalesReportExportArtikelMapper>,
        ITdSalesReportExportArtikelService
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public TdSalesReportExportArtikelImplementation()
            : this(new TdSalesReportExportArtikelMapper())
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mapper"></param>
        public TdSalesReportExportArtikelImplementation(ITdSalesReportExportArtikelMapper mapper)
            : base(mapper)
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mapper"></param>
        /// <param name="sessionFactory"></param>
        public TdSalesReportExportArtikelImplementation(ITdSalesReportExportArtikelMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        {
        }

        #region ITdSalesReportExportArtikelService Members

        /// <summary>
        /// Holt die Daten die gesendet werden sollen anhand der zuletzt exportierten Bkor-Nummer
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="bkorNummer"></param>
        /// <returns></returns>
        public IList<TdSalesReportExportArtikel> HoleDaten(ServerParameter serverParameter, int bkorNummer)
        {
            // Delegates directly to the mapper; a null result passes through and the lader turns
            // it into an empty list.
            return Mapper.HoleDaten(serverParameter, bkorNummer);
        }

        #endregion
    }
}
