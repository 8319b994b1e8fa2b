using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mindest- und Höchstbestände (Tabelle abes).
    /// </summary>
    public class AbesImplementation : ImplementationenBasis<Abes, IDatenMapper<Abes>>, IAbesService
    {
        public AbesImplementation() : base(new DatenMapper<Abes>())
        {
        }
    }
}
