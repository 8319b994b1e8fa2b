using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt den Größengang (grps) zu den Größen eines Artikels und legt ihn aus dem
    /// FEDAS-Referenzgrößengang an, wenn es keinen gibt.
    /// </summary>
    public interface IStandardGroessengangErmittler
    {
        string Ermittle(ServerParameter serverParameter, IList<string> groessen, string warenGrp);
    }
}
