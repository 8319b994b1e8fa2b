/*
 * Data service for materials (matr) whose behaviour comes entirely from the base class. The second
 * constructor takes mapper and session factory from the caller, while the first uses the default
 * mapper.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Materialien (matr).
    /// </summary>
    public class MatrImplementation : ImplementationenBasis<Matr, IDatenMapper<Matr>>, IMatrService
    {
        public MatrImplementation() : base(new DatenMapper<Matr>())
        {
        }

        public MatrImplementation(IDatenMapper<Matr> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
