using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest und speichert die Geschäftsbereiche (gebe); alles Verhalten kommt aus der Basisklasse.
    /// </summary>
    public class GebeImplementation : ImplementationenBasis<Gebe, IDatenMapper<Gebe>>, IGebeService
    {
        public GebeImplementation() : base(new DatenMapper<Gebe>())
        {
        }

        public GebeImplementation(IDatenMapper<Gebe> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }
    }
}
