/*
 * Contract that writes the header for TdSalesReportAuswertungsdaten through an IXmlDateiSchreiber,
 * returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface  ITdXmlKopfSchreiber
    {
        FehlerObjekt SchreibeKopf(IXmlDateiSchreiber xmlDateiSchreiber, TdSalesReportAuswertungsdaten daten);
    }
}
