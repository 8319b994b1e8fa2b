using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Tabelle lein.
    /// </summary>
    public interface ILeinMapper : IDatenMapper<Lein>
    {
    }
}
