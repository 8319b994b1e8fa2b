/*
 * Contract that exports TdSalesReportAuswertungsdaten under server parameters and returns a
 * string.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdSalesReportDateiErsteller
    {
        string Exportiere(ServerParameter serverParameter, TdSalesReportAuswertungsdaten exportDaten);
    }
}
