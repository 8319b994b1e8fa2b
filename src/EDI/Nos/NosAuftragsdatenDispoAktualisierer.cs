/*
 * Recalculates the dispo quantity of an article's stock rows from open order positions, but only
 * when dispo counts as stock. Open positions for the article are fetched once, within a date
 * window set by the NOS settings. Each row's quantity becomes the sum of the open remainders for
 * its branch and position reference, or zero if there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Nos
{
    public class NosAuftragsdatenDispoAktualisierer : INosAuftragsdatenDispoAktualisierer
    {
        private readonly IBpagService _BpagImplementation;
        /// <summary>
        /// The date is truncated to midnight, so the window bounds below are whole days; it is
        /// internal so the current date can be replaced.
        /// </summary>
        internal Func<DateTime> _AktuellesDatum = () => DatumsBereitsteller.Jetzt().Date;

        public NosAuftragsdatenDispoAktualisierer()
            : this(new BpagImplementation())
        {
        }

        public NosAuftragsdatenDispoAktualisierer(IBpagService bpagImplementation)
        {
            _BpagImplementation = bpagImplementation;
        }

        public void AktualisiereBestand(ServerParameter serverParameter, Nose nose, IList<Abes> bestand)
        {
            // Rows are left untouched when dispo is not part of stock or when no row has a
            // positive dispo quantity.
            if (!nose.nose_dispo_ist_bestand || !bestand.Any(x => x.abes_m_dispo > 0))
            {
                return;
            }
            DateTime heute = _AktuellesDatum();
            // Example: today the 10th, lieferverzug 3 and bis_lieferung 5 give a window from the
            // 7th to the 15th.
            DateTime von = heute.AddDays(-nose.nose_bestand_tage_lieferverzug);
            DateTime bis = heute.AddDays(nose.nose_bestand_tage_bis_lieferung);
            // The article keys come from the first row, so every row in the list is expected to
            // belong to the same article; the caller passes one article's rows.
            var dispo = _BpagImplementation.ErmittleOffeneDispoMengeFuer(serverParameter, bestand.First().abes_key_agru, bestand.First().abes_key_aaus, von, bis);
            foreach (Abes artikelbestaende in bestand)
            {
                IEnumerable<Bpag> offene =
                    dispo.Where(x => x.bpag_key_fili == artikelbestaende.abes_key_fili && x.bpag_pos_ref == artikelbestaende.abes_pos_ref);
                if (!offene.Any())
                {
                    // A row with no matching open position is reset to zero rather than keeping
                    // its old dispo.
                    artikelbestaende.abes_m_dispo = 0;
                    continue;
                }

                // Open remainder is ordered minus received quantity; Sum skips null differences
                // and yields a value, so .Value does not fail.
                artikelbestaende.abes_m_dispo = offene.Sum(x => (x.bpag_menge - x.bpag_eing_menge)).Value;
            }
        }
    }
}
