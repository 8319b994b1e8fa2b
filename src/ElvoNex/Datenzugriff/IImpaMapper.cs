using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Tabelle impa.
    /// </summary>
    public interface IImpaMapper : IDatenMapper<Impa>
    {
    }
}
