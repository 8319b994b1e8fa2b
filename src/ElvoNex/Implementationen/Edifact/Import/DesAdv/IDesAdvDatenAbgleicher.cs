using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import.DesAdv
{
    /// <summary>
    /// Gleicht die Positionen einer Lieferavis mit den Positionen ihres Auftrags ab.
    /// </summary>
    public interface IDesAdvDatenAbgleicher
    {
        /// <summary>
        /// Setzt dadp_status jeder noch unbearbeiteten Position: gefunden (ImportStatus), Menge
        /// abweichend (MengeAbweichend) oder nicht gefunden (Error, mit einer Fehlermeldung).
        /// Gezählt werden nur die Größen der Filialen der Liste.
        /// </summary>
        FehlerObjekt GleicheAb(ServerParameter serverParameter, DespatchAdvice desAdv, IList<Fili> filialen);
    }
}
