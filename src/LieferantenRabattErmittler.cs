using System.Linq;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Rabatte eines Lieferanten (rabf) in ihrer Reihenfolge. Als Rabattliste ergibt
    /// sich der Gesamtrabatt, wenn jeder Rabatt auf den nach den vorigen verbliebenen Preis
    /// angewandt wird (10 % und 5 % ergeben 14,5 %); im Standard-Rabattmodell
    /// (ErmittleRabattFuer) ist er die Summe der Rabatte.
    /// </summary>
    public class LieferantenRabattErmittler : ILieferantenRabattErmittlerService
    {
        private readonly IRabfService _RabfService;

        public LieferantenRabattErmittler() : this(new RabfImplementation())
        {
        }

        public LieferantenRabattErmittler(IRabfService rabfService)
        {
            _RabfService = rabfService;
        }

        public decimal ErmittleRabattFuer(ServerParameter serverParameter, int keyLief)
        {
            return ErmittleRabattListeFuer(serverParameter, keyLief).RabattListe.Sum(r => r.rabf_rabatt);
        }

        public LieferantenRabatt ErmittleRabattListeFuer(ServerParameter serverParameter, int keyLief)
        {
            var rabatte = _RabfService.HoleAlleFuerFilter(serverParameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "rabf_key_lief", keyLief))
                .OrderBy(r => r.rabf_reihenfolge).ToList();
            decimal verbleibend = 1m;
            foreach (var rabatt in rabatte)
            {
                verbleibend *= 1m - rabatt.rabf_rabatt / 100m;
            }
            return new LieferantenRabatt { GesamtRabatt = (1m - verbleibend) * 100m, RabattListe = rabatte };
        }
    }
}
