using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Optionen (opti).
    /// </summary>
    public interface IOptiMapper : IDatenMapper<Opti>
    {
    }
}
