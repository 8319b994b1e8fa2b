using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Größengänge (grga); alles Verhalten kommt aus der Basisklasse.
    /// </summary>
    public class GrgaImplementation : ImplementationenBasis<Grga, IDatenMapper<Grga>>, IGrgaService
    {
        public GrgaImplementation() : base(new DatenMapper<Grga>())
        {
        }

        public GrgaImplementation(IDatenMapper<Grga> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
