/*
 * Contract that converts NosAuftragsdaten under a Nose setting into IBuchung entries exposed
 * through Buchungen, returning a FehlerObjekt.
 */
using System.Collections.Generic;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosAuftragsdatenInBuchungWandler 
    {
        IList<IBuchung> Buchungen { get; set; }

        FehlerObjekt Wandle(ServerParameter serverParameter, Nose nose, NosAuftragsdaten nosAuftragsdaten);
    }
}
