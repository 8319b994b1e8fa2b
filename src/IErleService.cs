using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Erlebniskollektionen (erle).
    /// </summary>
    public interface IErleService : IImplementation<Erle>
    {
    }
}
