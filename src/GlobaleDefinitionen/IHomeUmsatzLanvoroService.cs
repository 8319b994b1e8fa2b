using System.ServiceModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Bestellstatus des Lanvoro-Portals für die Startseite.
    /// </summary>
    [ServiceContract]
    public interface IHomeUmsatzLanvoroService
    {
        /// <summary>
        /// Die Zahl der ausstehenden und offenen Bestellungen, die Adresse des Portals und das
        /// Token der Anmeldung; bei einem Fehler eine leere Liste.
        /// </summary>
        [OperationContract]
        ErgebnisUmsatz ErmittleBestellstatus(ServerParameter serverParameter);
    }
}
