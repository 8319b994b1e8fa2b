using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Größengänge (grga).
    /// </summary>
    public interface IGrgaService : IImplementation<Grga>
    {
    }
}
