using System.ServiceModel;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Exportdienst für manuelle Artikel des Webkatalogs (ManuelleArtikelExportService.svc).
    /// Dieser Code nennt nur seine Adresse (EndpointFabrik) und ruft keine seiner Operationen.
    /// </summary>
    [ServiceContract]
    public interface IManuelleArtikelExportService
    {
    }
}
