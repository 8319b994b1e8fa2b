using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Lieferavise (Tabelle dadp).
    /// </summary>
    public class DadpImplementation : ImplementationenBasis<Dadp, IDatenMapper<Dadp>>, IDadpService
    {
        public DadpImplementation() : base(new DatenMapper<Dadp>())
        {
        }

        public DadpImplementation(IDatenMapper<Dadp> mapper) : base(mapper)
        {
        }
    }
}
