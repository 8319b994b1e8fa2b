using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mapper der Tabelle desp.
    /// </summary>
    public class DespMapper : DatenMapper<Desp>, IDespMapper
    {
    }
}
