using System.ServiceModel;

namespace GlobaleDefinitionen.Edi
{
    /// <summary>
    /// Ein EDIFACT-Lauf: Dateien holen, einlesen und verarbeiten.
    /// </summary>
    [ServiceContract]
    public interface IEdiFactVerarbeiterService
    {
        /// <summary>
        /// Führt den ganzen Lauf aus und gibt den Meldungstext zurück.
        /// </summary>
        [OperationContract]
        string VerarbeiteEdiDaten(ServerParameter serverParameter);

        /// <summary>
        /// Liest nur die Dateien der Transferverzeichnisse ein.
        /// </summary>
        [OperationContract]
        FehlerObjekt Importiere(ServerParameter serverParameter);
    }
}
