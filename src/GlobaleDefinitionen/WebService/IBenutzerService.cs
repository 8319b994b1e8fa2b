using System.Collections.Generic;
using System.ServiceModel;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Benutzerdienst des Webkatalogs (BenutzerService.svc).
    /// </summary>
    [ServiceContract]
    public interface IBenutzerService
    {
        /// <summary>
        /// Legt die Benutzer im Lanvoro-Portal an und meldet je Benutzer, ob es gelang.
        /// </summary>
        [OperationContract]
        List<LanvoroBenutzerStatus> LegeBenutzerFuerLanvoroAn(LanvoroBenutzerAnlageParameter benutzerParameter);
    }
}
