using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Sohlen (sohl).
    /// </summary>
    public interface ISohlService : IImplementation<Sohl>
    {
    }
}
