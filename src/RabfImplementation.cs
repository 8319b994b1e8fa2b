using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Rabatte der Lieferanten (Tabelle rabf).
    /// </summary>
    public class RabfImplementation : ImplementationenBasis<Rabf, IDatenMapper<Rabf>>, IRabfService
    {
        public RabfImplementation() : base(new DatenMapper<Rabf>())
        {
        }
    }
}
