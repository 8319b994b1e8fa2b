/*
 * Turns an EDI order number into an internal order number that is not yet taken. It collects every
 * bkop_auftragsnr already used by orders linked to that EDI number, then returns the number itself
 * or the first free running suffix. InitialisiereImplementation must bind the bkop service to the
 * caller's database access before any number is generated.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Die EDI-Auftragsnummer selbst, wenn kein Auftrag sie als bkop_auftragsnr trägt, sonst mit
    /// der ersten freien laufenden Nummer angehängt ("4711-1", "4711-2" ...).
    /// </summary>
    public class LaufendeAuftragsnummerErmittler : ILaufendeAuftragsnummerErmittler
    {
        private readonly IBkopService _BkopService;

        public LaufendeAuftragsnummerErmittler() : this(new BkopImplementation())
        {
        }

        public LaufendeAuftragsnummerErmittler(IBkopService bkopService)
        {
            _BkopService = bkopService;
        }

        public void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            _BkopService.InitialisiereImplementation(dbZugriff);
        }

        public string ErzeugeEindeutigeAuftragsnummer(ServerParameter parameter, string ediAuftragsnummer)
        {
            // Taken numbers come from two queries: orders whose bkop_auftrag_edi matches, and
            // orders whose own bkop_auftragsnr equals the EDI number. Duplicates between the two
            // lists are harmless because the list is only searched with Contains.
            var vergeben = _BkopService.HoleAlleFuerFilter(parameter,
                    Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bkop_auftrag_edi", ediAuftragsnummer))
                .Select(b => b.bkop_auftragsnr).ToList();
            vergeben.AddRange(_BkopService.HoleAlleFuerFilter(parameter,
                    Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bkop_auftragsnr", ediAuftragsnummer))
                .Select(b => b.bkop_auftragsnr));
            if (!vergeben.Contains(ediAuftragsnummer))
            {
                return ediAuftragsnummer;
            }
            // Suffixes start at 1. For example, with "4711" and "4711-1" taken, the loop skips
            // "4711-1" and returns "4711-2". Only numbers found by the two queries above count as
            // taken.
            int laufendeNummer = 1;
            while (vergeben.Contains(ediAuftragsnummer + "-" + laufendeNummer))
            {
                laufendeNummer++;
            }
            return ediAuftragsnummer + "-" + laufendeNummer;
        }
    }
}
