/*
 * Computes the stored and derived values of every price position prepared by the Vorbereiter. For
 * each position it validates the Ek part, ensures a Vk part, and sets the discount and calculation
 * markup. It then hands the position to the Vorbereiter's PreisPositionsBerechner, which derives
 * the remaining values from gross purchase price, discount and calculation. Every setting is read
 * live from the Vorbereiter, so its data must be prepared before FuehreImportDurch.
 */
using System;
using System.Linq;

using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using System.Collections.Generic;

namespace Implementationen.EDI
{
    public class PreisImportiererDurchfuehrer : IPreisImportiererDurchfuehrer
    {
        /// <summary>
        /// Decimal places for the purchase discount; Math.Round with this count rounds midpoints to
        /// even, so 12.345 becomes 12.34.
        /// </summary>
        private const int _Rundung = 2;

        #region Properties

        public IPreisImportiererVorbereiter Vorbereiter { get; set; }
        private IArtikelpreise _ArtikelPreise { get { return Vorbereiter.ArtikelPreise; } }
        private IPreisPositionsBerechner _Berechner { get { return Vorbereiter.PreisPositionsBerechner; } }
        private decimal _Rabatte { get { return Vorbereiter.Rabatte; } }
        /// <summary>
        /// Supplier setting that copies the target selling price into arvk_mond before the
        /// calculation is looked up.
        /// </summary>
        private bool _VkSollInMondUebernehmen { get { return Vorbereiter.LieferantenEinstellung.lein_vksoll_in_vkmond; } }
        private IList<VkKalkulation> _Kalkulationen { get { return Vorbereiter.Kalkulationen; } }
        /// <summary>
        /// Negation of lein_vksoll_aus_pricat: when that setting is on, a non-zero target selling
        /// price is not recalculated.
        /// </summary>
        private bool _VkSollNeuBerechnen { get { return !Vorbereiter.LieferantenEinstellung.lein_vksoll_aus_pricat; } }
        private bool _SollEckPreisGerundetWerden { get { return Vorbereiter.LieferantenEinstellung.lein_eckpreisrundung; } }
        private KalkulationsBerechnungsart _KalkulationsBerechnungsArt { get { return Vorbereiter.KalkulationsBerechnungsArt; } }
        private Agru _ArtikelGrunddaten { get { return Vorbereiter.Artikel.Grunddaten; } }
        private Attr _ArtikelAttribute { get { return Vorbereiter.Artikel.Attribute; } }
        /// <summary>
        /// Price positions as they were before this import; the discount is taken from these, not
        /// from the position being processed.
        /// </summary>
        private IEnumerable<PreisPosition> _OriginaleArtikelPreise { get { return Vorbereiter.OriginalArtikelPreise; } }
        public IRabattErmittler EkRabattBerechner;
        protected ILieferantenRabattErmittlerService _Ermittler;
        private readonly IKalkulationSucher _KalkulationSucher;

        #endregion

        #region Konstruktoren

        public PreisImportiererDurchfuehrer()
            : this(
            vorbereiter: new PreisImportiererVorbereiter(),
            ekRabattBerechner: new RabattErmittler(),
            kalkulationSucher: new KalkulationSucher()){}

        public PreisImportiererDurchfuehrer(IPreisImportiererVorbereiter vorbereiter, IRabattErmittler ekRabattBerechner, IKalkulationSucher kalkulationSucher)
        {
            if (vorbereiter == null)
            {
                throw new ArgumentNullException("vorbereiter");
            }
            Vorbereiter = vorbereiter;
            EkRabattBerechner = ekRabattBerechner;
            _KalkulationSucher = kalkulationSucher;
        }

        #endregion

        public void FuehreImportDurch()
        {
            if (_ArtikelPreise == null || _ArtikelPreise.Preise == null)
            {
                return;
            }
            
            foreach (var ppos in _ArtikelPreise.Preise)
            {
                _SpeichereUndBerechneWerteInPreisposition(ppos);
            }
        }

        private void _SpeichereUndBerechneWerteInPreisposition(PreisPosition ppos)
        {
            _SpeichereWerteInPreisPosition(ppos);
            // Runs after the values are stored, so Vk exists here and arvk_vk_soll holds its
            // imported value.
            var vkSollBerechnen = _PruefenObVkSollZuBerechnenIst(ppos);
            _SetzePreispositionInBerechnerUndBindePropertyChangeEvents(ppos);

            // The computation works on the position assigned just before, so that assignment must
            // come first.
            _Berechner.BerechneWerteAufBasisEkBruttoUndRabattUndKalkulation(vkSollBerechnen, _SollEckPreisGerundetWerden);
        }

        private bool _PruefenObVkSollZuBerechnenIst(PreisPosition ppos)
        {
            // A missing or zero target price is always computed; only a set, non-zero one may be
            // kept, depending on the supplier setting.
            if (ppos.Vk == null || !ppos.Vk.arvk_vk_soll.HasValue || ppos.Vk.arvk_vk_soll == 0)
            {
                return true;
            }
            return _VkSollNeuBerechnen;
        }

        private void _SetzePreispositionInBerechnerUndBindePropertyChangeEvents(PreisPosition ppos)
        {
            _Berechner.PreisPosition = ppos;
        }

        private void _SpeichereWerteInPreisPosition(PreisPosition ppos)
        {
            _PruefeEk(ppos);
            _PruefeUndErzeugeVkFallsNoetig(ppos);
            // Needs the Vk created just above; the value may be replaced again by the
            // calculation's VkMond below.
            if (_VkSollInMondUebernehmen)
            {
                ppos.Vk.arvk_mond = ppos.Vk.arvk_vk_soll;
            }

            ppos.Ek.arek_rabatt = _ErmittleRabatt(ppos);
            
            // Search criteria come from the article's product group and supplier and the
            // Vorbereiter's calculations, and are set again before every position.
            _InitialisiereKalkulationSucher();
            _ErmittleKalkulationUndUbernehmeIn(ppos);

            ppos.Vk.arvk_vk_akt = ppos.Vk.arvk_vk_soll ?? 0;
        }

        private void _InitialisiereKalkulationSucher()
        {
            _KalkulationSucher.Warengruppe = _ArtikelGrunddaten.agru_warengrp;
            _KalkulationSucher.Lieferant = _ArtikelGrunddaten.agru_key_lief;
            _KalkulationSucher.Kalkulationen = _Kalkulationen;
            _KalkulationSucher.KalkulationsBerechnungsArt = _KalkulationsBerechnungsArt;
        }

        private void _ErmittleKalkulationUndUbernehmeIn(PreisPosition ppos)

        {
            var kalkulation = _KalkulationSucher.SucheVkKalkulationenFuer(ppos.Ek.arek_brutto ?? 0, ppos.Ek.arek_netto ?? 0);
            ppos.Vk.arvk_aufs = kalkulation.Kalkulation;
            _ArtikelAttribute.attr_zugabefaehig = kalkulation.Zugabe;
            // A multiplier of zero keeps arvk_mond as it was, for example the copied target price;
            // markup and add-on flag are still taken over.
            if (kalkulation.Multiplikator == 0)
            {
                return;
            }
            ppos.Vk.arvk_mond = kalkulation.HoleVkMond(ppos.Vk.arvk_vk_soll ??  0);
        }

        private decimal _ErmittleRabatt(PreisPosition ppos)
        {
            // Articles that are not deactivated derive the discount from their original prices;
            // deactivated ones get the Vorbereiter's general discount.
            if (Vorbereiter.Artikel.Status != ElementStatus.Deaktiviert)
            {
                return _ErmittleRabattFuer(ppos);
            }
            return _Rabatte;
        }

        private decimal _ErmittleRabattFuer(PreisPosition ppos)
        {
            var preis = _ErmittlePreisFuer(ppos);
            if (preis != null)
            {
                return Math.Round(d: EkRabattBerechner.BerechneRabatt(brutto: preis.Ek.arek_brutto ?? 0, netto: preis.Ek.arek_netto ?? 0, kosten: preis.Ek.arek_kosten), decimals: _Rundung);
            }
            return 0;
        }

        private PreisPosition _ErmittlePreisFuer(PreisPosition ppos)
        {
            // Takes the original break with the smallest arek_pos_ref at or above the position's.
            // With originals at 10, 25 and 50, a position at 20 uses 25; a position above 50 finds
            // none, and the discount is 0.
            return _OriginaleArtikelPreise.Where(p => p.Ek.arek_pos_ref >= ppos.Ek.arek_pos_ref).OrderBy(p => p.Ek.arek_pos_ref).FirstOrDefault();}

        private void _PruefeUndErzeugeVkFallsNoetig(PreisPosition ppos)
        {
            if (ppos.Vk == null)
            {
                ppos.Vk = new Arvk();
            }
        }

        private void _PruefeEk(PreisPosition ppos)
        {
            if (ppos.Ek == null)
            {
                throw new ArgumentException("Ek ist null");
            }
            // A missing Ek or an arek_pos_ref of 0 throws ArgumentException before anything in the
            // position is changed.
            if (ppos.Ek.arek_pos_ref == 0)
            {
                throw new ArgumentException("Ek ohne Größe");
            }
        }
    }
}
