using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Futterarten (futt).
    /// </summary>
    public interface IFuttService : IImplementation<Futt>
    {
    }
}
