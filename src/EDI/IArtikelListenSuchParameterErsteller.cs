/*
 * Contract that builds ArtikelListenSuchParameter from server parameters plus a keyAgru and
 * keyAaus pair.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public interface IArtikelListenSuchParameterErsteller
    {
        ArtikelListenSuchParameter ErstelleAus(ServerParameter serverparameter, int keyAgru, byte keyAaus);
    }
}
