/*
 * Contract that loads TdSalesReportAuswertungsdaten for server parameters and updates an export
 * log, returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdSalesReportDatenLader
    {
        TdSalesReportAuswertungsdaten HoleDaten(ServerParameter parameter);

        FehlerObjekt AktualisiereExportLog(ServerParameter parameter);
    }
}
