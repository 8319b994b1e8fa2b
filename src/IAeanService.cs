using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die EANs (aean).
    /// </summary>
    public interface IAeanService : IImplementation<Aean>
    {
        /// <summary>
        /// Löscht alle EANs, die die Filter erfüllen.
        /// </summary>
        FehlerObjekt LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Die EDI-Artikel (agru_edi_artikel), deren Ausführung noch kein Bild hat: je Ausführung
        /// eine EAN.
        /// </summary>
        IList<Aean> HoleEdiArtikelOhneBilder(ServerParameter serverParameter);
    }
}
