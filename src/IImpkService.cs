using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Importköpfe (impk).
    /// </summary>
    public interface IImpkService : IImplementation<Impk>
    {
    }
}
