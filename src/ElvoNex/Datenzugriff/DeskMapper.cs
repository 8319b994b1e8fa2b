using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle desk.
    /// </summary>
    public class DeskMapper : DatenMapper<Desk>, IDeskMapper
    {
    }
}
