using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Lagerplätze (lage).
    /// </summary>
    public interface ILageService : IImplementation<Lage>
    {
    }
}
