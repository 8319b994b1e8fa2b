/*
 * Decides per supplier GLN whether the supplier's settings mark it as Lego-style, and cuts the
 * position part off such order numbers. Initialise must bind the lein service to the caller's
 * database access before IstLegoLieferant is called.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Ein Lieferant arbeitet wie Lego, wenn seine Einstellungen (lein_lego) das sagen; Lego hängt
    /// an die Auftragsnummer des Händlers einen Positionsteil nach '-' an.
    /// </summary>
    public class LegoAuftragsnummerWandler : ILegoAuftragsnummerWandler
    {
        private const char _TrennzeichenPosition = '-';
        private readonly ILeinService _LeinService;

        public LegoAuftragsnummerWandler() : this(new LeinImplementation())
        {
        }

        public LegoAuftragsnummerWandler(ILeinService leinService)
        {
            _LeinService = leinService;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _LeinService.InitialisiereImplementation(dbZugriff);
        }

        public bool IstLegoLieferant(ServerParameter parameter, string glnLieferant)
        {
            // A supplier without a lein record, or with no flag set, counts as not Lego, because a
            // null result falls back to false.
            return _LeinService.HoleLein(parameter, glnLieferant)?.lein_lego ?? false;
        }

        public string WandleAuftragsnummerFuer(string auftragsnummer)
        {
            if (string.IsNullOrEmpty(auftragsnummer))
            {
                return auftragsnummer;
            }
            // The number is cut at the first '-' only if that '-' is not the first character. So
            // "4711-20-3" gives "4711", while "-20" and a number without '-' come back unchanged.
            int trenner = auftragsnummer.IndexOf(_TrennzeichenPosition);
            return trenner > 0 ? auftragsnummer.Substring(0, trenner) : auftragsnummer;
        }
    }
}
