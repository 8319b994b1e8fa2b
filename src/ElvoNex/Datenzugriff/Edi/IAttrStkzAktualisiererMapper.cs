using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Stellt die neuen Sortimentskennzeichen je EAN für die Stored Procedure bereit.
    /// </summary>
    public interface IAttrStkzAktualisiererMapper : IDatenMapper<IAbbildung>
    {
        /// <summary>
        /// Legt eine temporäre Tabelle (ean, stkz) an, füllt sie mit der Liste und liefert bei
        /// Erfolg ihren Namen.
        /// </summary>
        Ergebnis<string> AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz);
    }
}
