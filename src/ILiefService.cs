using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle lief.
    /// </summary>
    public interface ILiefService : IImplementation<Lief>
    {
    }
}
