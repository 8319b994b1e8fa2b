using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Auftragsbestätigungen (Tabelle ordp).
    /// </summary>
    public class OrdpImplementation : ImplementationenBasis<Ordp, IDatenMapper<Ordp>>, IOrdpService
    {
        public OrdpImplementation() : base(new DatenMapper<Ordp>())
        {
        }

        public OrdpImplementation(IDatenMapper<Ordp> mapper) : base(mapper)
        {
        }
    }
}
