using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Branchen (bran).
    /// </summary>
    public interface IBranService : IImplementation<Bran>
    {
    }
}
