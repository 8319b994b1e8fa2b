using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst der Zuordnung FEDAS-Code zu Warengruppe (fwgr).
    /// </summary>
    public interface IFwgrService : IImplementation<Fwgr>
    {
        /// <summary>
        /// Ändert die Zuordnung, die der Filter findet, sonst legt es sie an.
        /// </summary>
        FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, Fwgr element, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Die Warengruppe, die dem FEDAS-Code zugeordnet ist, sonst "".
        /// </summary>
        string ErmittleWarengruppeFuer(ServerParameter parameter, string fedas);
    }
}
