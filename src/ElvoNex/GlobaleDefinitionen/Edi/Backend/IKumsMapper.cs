using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    /// <summary>
    /// Mapper der Tabelle kums.
    /// </summary>
    public interface IKumsMapper : IDatenMapper<Kums>
    {
    }
}
