using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Lieferanteneinstellungen (lein).
    /// </summary>
    public class LeinImplementation : ImplementationenBasis<Lein, IDatenMapper<Lein>>, ILeinService
    {
        public LeinImplementation() : base(new DatenMapper<Lein>())
        {
        }

        public LeinImplementation(IDatenMapper<Lein> mapper) : base(mapper)
        {
        }

        public Lein HoleEinstellungenFuer(ServerParameter serverParameter, int keyLief)
        {
            var einstellungen = HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "lein_key_lief", new[] { keyLief, 0 }));
            return einstellungen.FirstOrDefault(x => x.lein_key_lief == keyLief) ?? einstellungen.FirstOrDefault(x => x.lein_key_lief == 0);
        }
    }
}
