/*
 * Declares a lookup mapping fedasGg, size range and size to a nullable byte position reference.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public interface IPosRefZuGroesseErmittler
    {
        byte? ErmittleFuer(ServerParameter parameter, string fedasGg, string groessengang, string groesse);
    }
}
