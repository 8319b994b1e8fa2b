using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Absatzformen (absa).
    /// </summary>
    public interface IAbsaService : IImplementation<Absa>
    {
    }
}
