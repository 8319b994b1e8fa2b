/*
 * Contract that builds a NosAuftrag for server parameters and a Nose setting, returning a
 * FehlerObjekt, and yields a list of Bestellkonditionen.
 */
using System.Collections.Generic;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosAuftragErzeuger 
    {
        NosAuftrag NosAuftrag { get; set; }

        FehlerObjekt ErzeugeFuer(ServerParameter parameter, Nose nosEinstellung);

        IList<Bestellkonditionen> ErmittleBestellkonditionen();
    }
}
