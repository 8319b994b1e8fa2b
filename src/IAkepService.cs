/*
 * Reads price levels (akep) for one currency.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest Eckpreislagen (akep).
    /// </summary>
    public interface IAkepService
    {
        /// <summary>
        /// waehrung selects whose levels are returned.
        /// </summary>
        IList<Akep> HoleEckpreislagen(ServerParameter serverParameter, string waehrung);
    }
}
