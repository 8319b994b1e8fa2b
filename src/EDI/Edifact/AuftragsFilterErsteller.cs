/*
 * Builds the filter used to find a supplier's orders. The supplier key is always a criterion, and
 * the given numbers are compared inside an OR group. Ermittle uses the numbers as given, while
 * ErmittleFilterFuerBkopOhneFuehrendeNullen first runs both through EntferneFuehrendeNullen. Both
 * methods share _ErstelleFilter.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Die Filter, mit denen die Aufträge (bkop) eines Lieferanten zu einer Bestätigung gesucht
    /// werden: der Lieferant und eine ODER-Klammer über bkop_auftrag_lief, bkop_auftrag_edi und
    /// bkop_auftragsnr; leere Nummern fallen weg.
    /// </summary>
    public class AuftragsFilterErsteller : IAuftragsFilterErsteller
    {
        public IList<Filterkriterium> Ermittle(string auftragsnummerLieferant, string auftragsnummer, int keyLief)
        {
            return _ErstelleFilter(auftragsnummerLieferant, auftragsnummer, keyLief);
        }

        public IList<Filterkriterium> ErmittleFilterFuerBkopOhneFuehrendeNullen(string auftragsnummerLieferant, string auftragsnummer, int keyLief)
        {
            // Null numbers stay null through the ?. calls and are then left out of the filter.
            return _ErstelleFilter(auftragsnummerLieferant?.EntferneFuehrendeNullen(), auftragsnummer?.EntferneFuehrendeNullen(), keyLief);
        }

        private static IList<Filterkriterium> _ErstelleFilter(string auftragsnummerLieferant, string auftragsnummer, int keyLief)
        {
            var nummern = new List<Filterkriterium>();
            // A blank or whitespace-only number adds no criterion.
            if (!string.IsNullOrWhiteSpace(auftragsnummerLieferant))
            {
                nummern.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_auftrag_lief", auftragsnummerLieferant));
            }
            if (!string.IsNullOrWhiteSpace(auftragsnummer))
            {
                // The order number is compared with both the EDI field and the own order number
                // field.
                nummern.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_auftrag_edi", auftragsnummer));
                nummern.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_auftragsnr", auftragsnummer));
            }
            var filter = new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bkop_key_lief", keyLief)
            };
            // The OR group is added only when it is not empty, so with neither number given only
            // the supplier criterion remains. For supplier 7 and number A1, the result is
            // bkop_key_lief = 7 followed by an OR over bkop_auftrag_edi = A1 and bkop_auftragsnr =
            // A1.
            if (nummern.Count > 0)
            {
                filter.Add(new Filterkriterium { Filtertyp = Filtertyp.Oder, FilterListe = nummern });
            }
            return filter;
        }
    }
}
