using System.ServiceModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Auswertung für die Startseite.
    /// </summary>
    [ServiceContract]
    public interface IHomeUmsatzService
    {
        /// <summary>
        /// Ermittelt die Werte der Auswertung; abfrageTyp und filterwert schränken sie ein, wo die
        /// Auswertung sie kennt.
        /// </summary>
        [OperationContract]
        ErgebnisUmsatz Ermittle(ServerParameter serverParameter, string abfrageTyp, string filterwert);
    }
}
