/*
 * Contract that updates the Sortimentkennzeichen of all articles from a list of StkzEan entries,
 * returning a FehlerObjekt.
 */
using System.Collections.Generic;

namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IArtikelSortimentkennzeichenAktualisierer 
    {
        FehlerObjekt AktualisiereAlleArtikelnSortimentkennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz);
    }
}
