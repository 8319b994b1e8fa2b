using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Einkaufsrabatt aus den Konditionsgruppen eines Lieferanten (erweitertes Rabattmodell).
    /// </summary>
    public interface ILieferantenKonditionenErmittler
    {
        /// <summary>
        /// Die Konditionsgruppen, die der letzte Aufruf von ErmittleRabattFuer gefunden hat.
        /// </summary>
        IList<Akek> Konditionsgruppen { get; }

        decimal ErmittleRabattFuer(ServerParameter serverParameter, KonditionFilterParameter konditionFilterParameter);
    }
}
