/*
 * Contract with paired calls that write and close the root element through an IXmlDateiSchreiber,
 * each returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdXmlRootElementSchreiber
    {
        FehlerObjekt SchreibeRootElement(IXmlDateiSchreiber xmlDateiSchreiber);
        FehlerObjekt SchliesseRootElement(IXmlDateiSchreiber xmlDateiSchreiber);
    }
}
