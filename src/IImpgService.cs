using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Importgrößen (impg).
    /// </summary>
    public interface IImpgService : IImplementation<Impg>
    {
    }
}
