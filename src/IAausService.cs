using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Artikelausführungen (aaus).
    /// </summary>
    public interface IAausService : IImplementation<Aaus>
    {
        /// <summary>
        /// Speichert Bildname und Änderungsdatum der geänderten Ausführungen.
        /// </summary>
        FehlerObjekt AktualisiereBildnamen(ServerParameter serverParameter, IList<Aaus> ausfuehrungen);

        /// <summary>
        /// Setzt das Bild &lt;Artikelnummer&gt;01.JPG an der ersten Ausführung der Artikel mit
        /// diesen Artikelnummern (Photobox-Import).
        /// </summary>
        FehlerObjekt AktualilsiereBilderFuer(ServerParameter serverParameter, IList<int> identNummern);
    }
}
