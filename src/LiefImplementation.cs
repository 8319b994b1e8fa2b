using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle lief.
    /// </summary>
    public class LiefImplementation : ImplementationenBasis<Lief, IDatenMapper<Lief>>, ILiefService
    {
        public LiefImplementation() : base(new DatenMapper<Lief>())
        {
        }
    }
}
