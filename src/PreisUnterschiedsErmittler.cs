/*
 * Compares each imported StandardArtikelPreis with the Ek and Vk entries of a PreisPosition
 * collection that are in force at AbDatum. GibtEsUnterschiede stores the collection in a field
 * before any lookup, and the private lookups depend on that order. For the same PosRef, each
 * lookup picks the entry with the latest ab-date not after AbDatum. The first missing or
 * mismatching entry ends the check with true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class PreisUnterschiedsErmittler : IPreisUnterschiedsErmittler
    {
        private ObservableCollection<PreisPosition> _Artikelpreise;

        public DateTime AbDatum { get; set; }

        public PreisUnterschiedsErmittler()
        {
            // AbDatum defaults to the current time passed through SetzeZeitAufTagesEnde; callers
            // can set another cutoff before comparing.
            AbDatum = DateTime.Now.SetzeZeitAufTagesEnde();
        }

        /// <summary>
        /// Prüft, ob es einen Unterschied in den Artikelpreisen zwischen den aktuell ermittelten Werten und den definierten Importpreisen gibt.
        /// </summary>
        public Boolean GibtEsUnterschiede(ObservableCollection<PreisPosition> artikelpreise, IList<StandardArtikelPreis> importpreise)
        {
            _PruefePreise(artikelpreise, importpreise);
            // No current prices but some import prices counts as a difference. If both lists are
            // empty the loop does nothing and the result is false; with no import prices the
            // result is false whatever the current prices hold.
            if (!artikelpreise.Any() && importpreise.Any()) { return true; }

            foreach (var preis in importpreise)
            {
                var ekPreis = _ErmittleAktuellGueltungenEkPreisFuer(preis.PosRef);
                // Vk lookups only consider entries whose arvk_key_fili is 0.
                var vkPreis = _ErmittleAktuellGueltungenVkPreisFuer(preis.PosRef, 0);

                if (_IstDerEkPreisUnterschiedlich(ekPreis, preis)) { return true; }
                if (_IstDerVkPreisUnterschiedlich(vkPreis, preis)) { return true; }
            }

            return false;
        }

        private Boolean _IstDerVkPreisUnterschiedlich(Arvk vk, StandardArtikelPreis importpreis)
        {
            // A missing entry counts as a difference; otherwise each compared field must match
            // exactly.
            if (vk == null) { return true; }
            if (vk.arvk_mond != importpreis.VkMondHauswaer) { return true; }
            if (vk.arvk_vk_soll != importpreis.VkHauswaer) { return true; }
            return vk.arvk_aufs != importpreis.Aufschlag;
        }

        private Boolean _IstDerEkPreisUnterschiedlich(Arek ek, StandardArtikelPreis importpreis)
        {
            if (ek == null) { return true; }
            if (ek.arek_ek_waer != importpreis.EkWaehrung) { return true; }
            if (ek.arek_kurs != importpreis.EkKurs) { return true; }
            if (ek.arek_ek_lief != importpreis.EkNetto) { return true; }
            return ek.arek_netto != importpreis.EkHauswaer;
        }

        /// <summary>
        /// Versucht einen gültigen Wert für die EK-Gültigkeit zu finden.
        /// </summary>
        private Arek _ErmittleAktuellGueltungenEkPreisFuer(Byte posref)
        {
            try
            {
                // Example: entries for the PosRef with ab-dates on day 10 and day 20 and AbDatum
                // on day 15 leave only day 10, which is returned. With no matching entry First
                // throws, and the catch turns that into null, which the caller treats as a
                // difference.
                return _Artikelpreise
                    .Where(x => x.Ek.arek_pos_ref == posref && x.Ek.arek_ab <= AbDatum)
                    .OrderByDescending(y => y.Ek.arek_ab)
                    .First().Ek;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Versucht einen gültigen Wert für die VK-Gültigkeit zu finden.
        /// </summary>
        private Arvk _ErmittleAktuellGueltungenVkPreisFuer(Byte posref, Int32 keyfili)
        {
            try
            {
                return _Artikelpreise
                    .Where(x => x.Vk.arvk_pos_ref == posref && x.Vk.arvk_ab <= AbDatum && x.Vk.arvk_key_fili == keyfili)
                    .OrderByDescending(y => y.Vk.arvk_ab)
                    .First().Vk;
            }
            catch
            {
                return null;
            }
        }

        private void _PruefePreise(ObservableCollection<PreisPosition> artikelpreise, IList<StandardArtikelPreis> importpreise)
        {
            if (artikelpreise == null) { throw new ArgumentNullException("artikelpreise"); }
            if (importpreise == null) { throw new ArgumentNullException("importpreise"); }
            _Artikelpreise = artikelpreise;
        }
    }
}
