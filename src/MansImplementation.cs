/*
 * Data service for table mans; all reading and saving comes from the base class with the default
 * data mapper.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle mans.
    /// </summary>
    public class MansImplementation : ImplementationenBasis<Mans, IDatenMapper<Mans>>, IMansService
    {
        public MansImplementation() : base(new DatenMapper<Mans>())
        {
        }
    }
}
