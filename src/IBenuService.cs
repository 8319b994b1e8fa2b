using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Benutzer (Tabelle benu).
    /// </summary>
    public interface IBenuService : IImplementation<Benu>
    {
    }
}
