using System.ServiceModel;
using Implementationen.WebService;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Bilderdienst des Webkatalogs (BildService.svc).
    /// </summary>
    [ServiceContract]
    public interface IBildService
    {
        /// <summary>
        /// Die Bilder der Artikel zu den EANs der Suchangaben.
        /// </summary>
        [OperationContract]
        WebServiceBild[] GetWebServiceBilder(WsArtikelListenSuchParameter suchparameter);
    }
}
