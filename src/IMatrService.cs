using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Materialien (matr).
    /// </summary>
    public interface IMatrService : IImplementation<Matr>
    {
    }
}
