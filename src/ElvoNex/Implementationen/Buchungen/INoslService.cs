using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die NOS-Artikel der Lieferanten (Tabelle nosl).
    /// </summary>
    public interface INoslService : IImplementation<Nosl>
    {
        /// <summary>
        /// Ändert die Zeile, die die Filter treffen, sonst legt es die Zeile an.
        /// </summary>
        FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, Nosl nosl, IList<Filterkriterium> filter);
    }
}
