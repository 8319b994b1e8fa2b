/*
 * Serves the benu table through the shared base class with a default DatenMapper and adds no
 * logic.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle benu.
    /// </summary>
    public class BenuImplementation : ImplementationenBasis<Benu, IDatenMapper<Benu>>, IBenuService
    {
        public BenuImplementation() : base(new DatenMapper<Benu>())
        {
        }
    }
}
