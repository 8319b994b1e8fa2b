using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    /// <summary>
    /// Schnittstelle welche Artikeldaten anhand der ORDRSP-Nachricht aktualisiert.
    /// </summary>
    public interface IArtikelAusOrderAktualisierer
    {
        /// <summary>
        /// verarbeitungsmethode für diese schnittstelle
        /// </summary>
        /// <param name="parameter">der serverparameter</param>
        /// <param name="kopf">orderrsp-kopf</param>
        /// <param name="buchungen">liste der buchungen der ordRsp.</param>
        /// <param name="auftragsdaten">auftragsdaten der bestellung.</param>
        /// <param name="konditionen">liste der bekannten konditionen.</param>
        FehlerObjekt Aktualisiere(ServerParameter parameter, Ordk kopf, IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen);
    }


}
