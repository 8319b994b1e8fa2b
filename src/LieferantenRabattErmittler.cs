using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Summe der Rabatte (rabf) eines Lieferanten.
    /// </summary>
    public class LieferantenRabattErmittler : ILieferantenRabattErmittlerService
    {
        private readonly IImplementation<Rabf> _RabfService;

        public LieferantenRabattErmittler() : this(new ImplementationenBasis<Rabf, IDatenMapper<Rabf>>(new DatenMapper<Rabf>()))
        {
        }

        public LieferantenRabattErmittler(IImplementation<Rabf> rabfService)
        {
            _RabfService = rabfService;
        }

        public decimal ErmittleRabattFuer(ServerParameter serverParameter, int keyLief)
        {
            return ErmittleRabattListeFuer(serverParameter, keyLief).Sum(r => r.rabf_rabatt);
        }

        public IList<Rabf> ErmittleRabattListeFuer(ServerParameter serverParameter, int keyLief)
        {
            return _RabfService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "rabf_key_lief", keyLief));
        }
    }
}
