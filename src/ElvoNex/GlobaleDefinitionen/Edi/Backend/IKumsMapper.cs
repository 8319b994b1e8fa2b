using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    /// <summary>
    /// Der Mapper der Wertumsetzungen der Lieferanten (kums).
    /// </summary>
    public interface IKumsMapper : IDatenMapper<Kums>
    {
    }
}
