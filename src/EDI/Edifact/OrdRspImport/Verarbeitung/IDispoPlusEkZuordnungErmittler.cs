using ElvoNex.Datenzugriff;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    /// <summary>
    /// Schnittstelle welche die EK-Zuordnungen der DispoPlus-Buchungen ermittelt
    /// </summary>
    public interface IDispoPlusEkZuordnungErmittler
    {
        /// <summary>
        /// Sets the database access used by TrageEkZuordnungenEin; call it first.
        /// </summary>
        void Initialisiere(IDbZugriff dbZugriff);

        /// <summary>
        /// trägt die EK-Zuordnungen der DispoPlus-Buchungen ein.
        /// </summary>
        FehlerObjekt TrageEkZuordnungenEin(ServerParameter parameter, IList<BuchungDispoPlus> dispoplusBuchungen);
    }
}
