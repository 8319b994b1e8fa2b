using System;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Artikelausführungen (aaus).
    /// </summary>
    public interface IAausMapper : IDatenMapper<Aaus>
    {
        /// <summary>
        /// Schreibt Bildname und Änderungsdatum der geänderten Ausführungen.
        /// </summary>
        FehlerObjekt AktualisiereBildnamen(ServerParameter parameter, IList<Aaus> ausfuehrungen);

        /// <summary>
        /// Trägt für die Artikel mit diesen Artikelnummern (agru_artnr) an der Ausführung 1 den
        /// Bildnamen &lt;Artikelnummer&gt;01.JPG ein.
        /// </summary>
        FehlerObjekt AktualisiereBilderFuer(ServerParameter parameter, IList<int> artikelnummern, DateTime jetzt);
    }
}
