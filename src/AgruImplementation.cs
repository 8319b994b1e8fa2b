using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Artikelgrunddaten (agru); alles Verhalten kommt aus der Basisklasse.
    /// </summary>
    public class AgruImplementation : ImplementationenBasis<Agru, IDatenMapper<Agru>>, IAgruService
    {
        public AgruImplementation() : base(new DatenMapper<Agru>())
        {
        }

        public AgruImplementation(IDatenMapper<Agru> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
