/*
 * Reads the settings row (lein) for the supplier behind a GLN. The GLN is first resolved through
 * the supplier service to exactly one supplier key. The row for that key is returned, or the
 * general row with key 0 if that supplier has none. The supplier service needs its own database
 * access, so InitialisiereImplementation must run before any lookup.
 */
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
        private readonly ILiefService _LiefService;

        public LeinImplementation() : this(new DatenMapper<Lein>(), new LiefImplementation())
        {
        }

        public LeinImplementation(IDatenMapper<Lein> mapper) : this(mapper, new LiefImplementation())
        {
        }

        public LeinImplementation(IDatenMapper<Lein> mapper, ILiefService liefService) : base(mapper)
        {
            _LiefService = liefService;
        }

        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            base.InitialisiereImplementation(dbZugriff);
            // The supplier service gets the same database access, because HoleLein calls it before
            // reading lein.
            _LiefService.InitialisiereImplementation(dbZugriff);
        }

        public Lein HoleLein(ServerParameter serverParameter, string glnLieferant)
        {
            var lieferant = _LiefService.HoleEindeutigenLieferantFuerIln(serverParameter, glnLieferant);
            // A GLN that matches no supplier, or more than one, gives null instead of an error.
            return lieferant.Erfolgreich() ? HoleEinstellungenFuer(serverParameter, lieferant.Inhalt.lief_key_lief) : null;
        }

        public bool LieferantArbeitetMitAuftragssplitting(ServerParameter serverParameter, string glnLieferant)
        {
            // Missing settings or an ambiguous GLN count as no order splitting.
            return HoleLein(serverParameter, glnLieferant)?.lein_auftragssplitting ?? false;
        }

        public Lein HoleEinstellungenFuer(ServerParameter serverParameter, int keyLief)
        {
            // One query reads both the supplier's own row and the general row with key 0. For
            // example, keyLief 17 reads rows 17 and 0, and row 17 wins when it exists.
            var einstellungen = HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "lein_key_lief", new[] { keyLief, 0 }));
            return einstellungen.FirstOrDefault(x => x.lein_key_lief == keyLief) ?? einstellungen.FirstOrDefault(x => x.lein_key_lief == 0);
        }
    }
}
