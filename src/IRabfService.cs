using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Rabatte der Lieferanten (Tabelle rabf).
    /// </summary>
    public interface IRabfService : IImplementation<Rabf>
    {
    }
}
