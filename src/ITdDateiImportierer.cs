/*
 * Contract that imports one file, given by its full name, under server parameters.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ITdDateiImportierer
    {
        void Importiere(ServerParameter serverParameter, string fullName);
    }
}
