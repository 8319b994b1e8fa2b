using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Tabelle lein über den allgemeinen Mapper.
    /// </summary>
    public class LeinMapper : DatenMapper<Lein>, ILeinMapper
    {
    }
}
