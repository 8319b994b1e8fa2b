using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Mehrwertsteuerkennzeichen (mwkz).
    /// </summary>
    public interface IMwkzService : IImplementation<Mwkz>
    {
    }
}
