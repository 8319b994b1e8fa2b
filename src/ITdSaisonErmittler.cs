/*
 * Contract that resolves a season string into a Sais under server parameters.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdSaisonErmittler
    {
        Sais ErmittleAus(ServerParameter serverParameter, string saison);
    }
}
