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
        /// <summary>
        /// Ändert die EAN, wenn der Filter eine findet, sonst fügt es sie ein.
        /// </summary>
        FehlerObjekt SpeichereOderAktualisiere(ServerParameter serverParameter, Aean aean, IList<Filterkriterium> filterkriterien);

        FehlerObjekt LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Die EDI-Artikel (agru_edi_artikel), deren Ausführung noch kein Bild hat: je Ausführung
        /// eine EAN.
        /// </summary>
        IList<Aean> HoleEdiArtikelOhneBilder(ServerParameter serverParameter);
        /// <summary>Die Barcodes mit dieser EAN.</summary>
        IList<Aean> HoleAlleFuer(ServerParameter serverParameter, string ean);

        /// <summary>Die Barcodes einer Ausführung.</summary>
        IList<Aean> HoleBarcodesFuer(ServerParameter serverParameter, int keyAgru, byte keyAaus);

        /// <summary>
        /// Die EANs einer Ausführung.
        /// </summary>
        IList<string> HoleEanListeFuer(ServerParameter serverParameter, int keyAgru, byte keyAaus);

        /// <summary>
        /// Die EANs einer Ausführung zur Anzeige, nach Positionsreferenz, mit der Größe aus dem
        /// Größengang des Artikels (agru_gg, grps).
        /// </summary>
        IList<AeanAnzeige> HoleBarcodesInklGg(ServerParameter serverParameter, int keyAgru, byte keyAaus);
    }
}
