/*
 * Contract that writes the body for TdSalesReportAuswertungsdaten through an IXmlDateiSchreiber,
 * returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdXmlBodySchreiber
    {
        FehlerObjekt SchreibeBody(IXmlDateiSchreiber xmlDateiSchreiber, TdSalesReportAuswertungsdaten daten);
    }
}
