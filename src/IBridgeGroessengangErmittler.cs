using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Abbildungen.Suche;

namespace Implementationen
{
    /// <summary>
    /// Lädt die Größen eines Größengangs (grps, sonst frgg), die zu den gesuchten Größen passen.
    /// </summary>
    public interface IBridgeGroessengangErmittler : IStandardGroessengangErmittler
    {
        IList<BriGroesseSuche> LadeGroessenFuer(ServerParameter serverParameter, string groessengang, IList<string> suchGroessen);
    }
}
