using System.ServiceModel;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Lieferantendienst des Webkatalogs (LieferantenService.svc).
    /// </summary>
    [ServiceContract]
    public interface ILieferantenService
    {
        /// <summary>
        /// Sucht Lieferanten nach den Suchfeldern und gibt die Treffer als Suchergebnis.
        /// </summary>
        [OperationContract]
        LieferantenErgebnis SucheLieferanten(LieferantenSuchParameter suchparameter);

        /// <summary>
        /// Gibt die Lieferanten zu den Suchfeldern vollständig als Lieferanten.
        /// </summary>
        [OperationContract]
        LieferantenErgebnis HoleLieferanten(LieferantenSuchParameter suchparameter);
    }
}
