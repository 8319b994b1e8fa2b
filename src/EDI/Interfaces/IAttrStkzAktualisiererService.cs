/*
 * Declares a service operation that updates article assortment codes from a list of EANs paired
 * with codes, reporting problems in a FehlerObjekt.
 */
using System.Collections.Generic;
using System.ServiceModel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI.Interfaces
{
    /// <summary>
    /// Aktualisiert die Sortimentskennzeichen von Artikeln anhand ihrer EANs.
    /// </summary>
    [ServiceContract]
    public interface IAttrStkzAktualisiererService : IImplementation<IAbbildung>
    {
        [OperationContract]
        FehlerObjekt AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz);
    }
}
