using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Umsetzungen importierter Bezeichnungen (kums).
    /// </summary>
    public interface IKumsService : IImplementation<Kums>
    {
    }
}
