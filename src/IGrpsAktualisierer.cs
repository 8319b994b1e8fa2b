/*
 * Contract that creates a list of Grps entries under server parameters, returning a FehlerObjekt.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface IGrpsAktualisierer
    {
        FehlerObjekt LegeAn(ServerParameter serverParameter, IList<Grps> groessen);
    }

}
