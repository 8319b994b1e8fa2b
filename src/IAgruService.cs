using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Artikelgrunddaten (agru).
    /// </summary>
    public interface IAgruService : IImplementation<Agru>
    {
    }
}
