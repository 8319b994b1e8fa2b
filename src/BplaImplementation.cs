/*
 * Serves the bpla table through the shared base class with a default DatenMapper and adds no
 * logic.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Bestellübersicht (Tabelle bpla).
    /// </summary>
    public class BplaImplementation : ImplementationenBasis<Bpla, IDatenMapper<Bpla>>, IBplaService
    {
        public BplaImplementation() : base(new DatenMapper<Bpla>())
        {
        }
    }
}
