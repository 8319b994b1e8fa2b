using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Weiten (weit).
    /// </summary>
    public interface IWeitService : IImplementation<Weit>
    {
    }
}
