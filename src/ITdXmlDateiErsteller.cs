/*
 * Contract that creates a named file from TdSalesReportAuswertungsdaten under server parameters,
 * returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdXmlDateiErsteller
    {
        FehlerObjekt ErstelleDatei(ServerParameter serverParameter, string dateiname, TdSalesReportAuswertungsdaten exportDaten);
    }
}
