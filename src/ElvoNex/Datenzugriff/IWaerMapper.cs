using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Tabelle waer.
    /// </summary>
    public interface IWaerMapper : IDatenMapper<Waer>
    {
    }
}
