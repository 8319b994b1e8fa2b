using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für den Aufbau der Artikelnummer (arau).
    /// </summary>
    public interface IArauService : IImplementation<Arau>
    {
    }
}
