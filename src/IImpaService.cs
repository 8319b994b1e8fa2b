using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Importartikel (impa).
    /// </summary>
    public interface IImpaService : IImplementation<Impa>
    {
    }
}
