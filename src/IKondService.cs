using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Konditionsgruppen (kond).
    /// </summary>
    public interface IKondService : IImplementation<Kond>
    {
    }
}
