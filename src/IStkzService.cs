using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Sortimentskennzeichen (stkz).
    /// </summary>
    public interface IStkzService : IImplementation<Stkz>
    {
        /// <summary>
        /// Ein neues Sortimentskennzeichen mit dem nächsten freien Schlüssel, Status Neu.
        /// </summary>
        Stkz ErstelleNeuesElement(ServerParameter serverParameter);
    }
}
