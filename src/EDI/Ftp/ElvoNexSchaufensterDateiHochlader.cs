/*
 * A DateiHochlader with default configuration, exposed under its own interface.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Ftp
{
    public class ElvoNexSchaufensterDateiHochlader : DateiHochlader, IElvoNexSchaufensterDateiHochlader
    {
        public ElvoNexSchaufensterDateiHochlader()
        {
        }
    }
}
