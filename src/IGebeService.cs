using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Geschäftsbereiche (gebe).
    /// </summary>
    public interface IGebeService : IImplementation<Gebe>
    {
    }
}
