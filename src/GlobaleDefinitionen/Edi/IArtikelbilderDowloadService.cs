using System.ServiceModel;

namespace GlobaleDefinitionen.Edi
{
    /// <summary>
    /// Der Download der Artikelbilder aus dem Webkatalog für die EDI-Artikel ohne Bild.
    /// </summary>
    [ServiceContract]
    public interface IArtikelbilderDowloadService
    {
        /// <summary>
        /// Lädt die Bilder, legt sie im Bildverzeichnis ab und trägt die Bildnamen ein.
        /// </summary>
        [OperationContract]
        BilderListenDowloadInfo Lade(ServerParameter serverParameter);
    }
}
