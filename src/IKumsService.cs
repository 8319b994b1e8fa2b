using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst der Wertumsetzungen der Lieferanten (kums).
    /// </summary>
    public interface IKumsService : IImplementation<Kums>
    {
        /// <summary>
        /// Ändert die Umsetzung, die der Filter findet, sonst legt es sie an.
        /// </summary>
        FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, Kums element, IList<Filterkriterium> filterkriterien);
    }
}
