using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Tabelle waer über den allgemeinen Mapper.
    /// </summary>
    public class WaerMapper : DatenMapper<Waer>, IWaerMapper
    {
    }
}
