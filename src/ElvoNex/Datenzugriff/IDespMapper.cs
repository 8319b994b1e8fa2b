using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle desp.
    /// </summary>
    public interface IDespMapper : IDatenMapper<Desp>
    {
    }
}
