using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle desk.
    /// </summary>
    public interface IDeskMapper : IDatenMapper<Desk>
    {
    }
}
