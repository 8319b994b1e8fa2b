/*
 * Reduces an article's price list to the positions where the price changes and moves the last
 * entry up to the highest position. Entries that have a purchase side are sorted by position and
 * then gross. The original list is cleared and refilled with each sorted entry whose prices differ
 * from the next one, plus the final entry. That final entry then gets maxPosRef on both sides. The
 * fields hold the current call's data.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class PreisNormalisierer :
        IPreisNormalisierer
    {
        private Artikelpreise _Preise;
        private byte _MaxPosRef;
        private IList<PreisPosition> _SortiertePreise;

        public void NormalisierePreiseIn(Artikelpreise preise, byte maxPosRef)
        {
            if (_PreisIstUngueltig(preise))
            {
                return;
            }

            _Preise = preise;
            _MaxPosRef = maxPosRef;

            _SortiereListeNachPosRef();
            // If no entry has a purchase side, the method returns before clearing, so the original
            // list is left as it was.
            if (_SortiertePreise.Count == 0)
            {
                return;
            }
            // Clearing is safe only after sorting, because ToList already copied the entries into
            // _SortiertePreise.
            _LeereOriginalPreisliste();
            _FuelleOriginnalpreiseMitEchtenPreisspruengen();
        }

        private void _FuelleOriginnalpreiseMitEchtenPreisspruengen()
        {
            // Example: positions 1, 2 and 3 with gross 10, 10 and 12 and equal sale prices, and
            // maxPosRef 5. Entry 1 equals entry 2 and is dropped, entry 2 is kept, and entry 3 is
            // kept as the last. The result is position 2 at 10 and position 5 at 12.
            _FuegeEchtePreisspruengeInOriginalpreiseEin();
            _SetzeGroesstenPreisprungAufGroesstePosRef();
        }

        private void _SetzeGroesstenPreisprungAufGroesstePosRef()
        {
            int maxIndex = _Preise.Preise.Count - 1;
            _Preise.Preise[maxIndex].Ek.arek_pos_ref = _MaxPosRef;
            _Preise.Preise[maxIndex].Vk.arvk_pos_ref = _MaxPosRef;
        }

        private void _FuegeEchtePreisspruengeInOriginalpreiseEin()
        {
            // Each kept entry is the last of a run of equal prices, that is, the highest position
            // carrying that price.
            var maxIndex = _SortiertePreise.Count - 1;

            for (var sortierterIndex = 0;
                sortierterIndex < maxIndex;
                sortierterIndex++)
            {
                if (_PreisPositionenSindUnterschiedlich(
                    _SortiertePreise[sortierterIndex],
                    _SortiertePreise[sortierterIndex + 1]))
                {
                    _Preise.Preise.Add(_SortiertePreise[sortierterIndex]);
                }
            }

            _Preise.Preise.Add(_SortiertePreise[maxIndex]);
        }

        private void _LeereOriginalPreisliste()
        {
            _Preise.Preise.Clear();
        }

        private void _SortiereListeNachPosRef()
        {
            // Entries without a purchase side are left out and do not come back into the list.
            _SortiertePreise = _Preise.Preise
                                      .Where(preis => preis.Ek != null)
                                      .OrderBy(preis => preis.Ek.arek_pos_ref)
                                      .ThenBy(preis => preis.Ek.arek_brutto).ToList();
        }

        private static bool _PreisIstUngueltig(Artikelpreise preise)
        {
            return
                preise == null ||
                preise.Preise == null ||
                preise.Preise.Count == 0;
        }

        private bool _PreisPositionenSindUnterschiedlich(
            PreisPosition a, PreisPosition b)
        {
            // Net and gross purchase prices, target sale price and reduced sale price all count; a
            // difference in any one starts a new price step.
            return (
                       a.Ek.arek_netto != b.Ek.arek_netto ||
                       a.Ek.arek_brutto != b.Ek.arek_brutto ||
                       a.Vk.arvk_vk_soll != b.Vk.arvk_vk_soll ||
                       a.Vk.arvk_vk_redu != b.Vk.arvk_vk_redu
                   );
        }
    }
}
