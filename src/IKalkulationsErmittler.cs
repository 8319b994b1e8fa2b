using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Verkaufskalkulationen, die für einen Artikel in Frage kommen.
    /// </summary>
    public interface IKalkulationsErmittler
    {
        IList<VkKalkulation> ErmittleKalkulationFuerGrosshaendler(ServerParameter serverParameter, Artikel artikel);
    }
}
