using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Tabelle impg.
    /// </summary>
    public interface IImpgMapper : IDatenMapper<Impg>
    {
    }
}
