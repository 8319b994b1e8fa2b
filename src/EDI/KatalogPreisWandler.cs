/*
 * Turns one article's catalogue prices into an Artikelpreise list with one purchase/sale pair per
 * size position. Wandle builds an EAN-to-position converter from the article's EAN size list and
 * takes the group and variant keys from the article's first existing price. It then creates a
 * price position for each catalogue entry whose EAN maps to a nonzero position. Finally it hands
 * the list to the normaliser together with the highest position of the article's size run. The
 * converter and keys live in instance fields that each call overwrites.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class KatalogPreisWandler :
        IKatalogPreisWandler
    {
        private readonly IMaxPosRefErmittler _MaxPosRefErmittler;
        private readonly IPreisNormalisierer _PreisNormalisierer;

        /// <summary>
        /// Set at the start of each Wandle call and read by _ErzeugePreisAus for every catalogue
        /// entry.
        /// </summary>
        private EanInPosRefWandler _Wandler;
        /// <summary>
        /// Only overwritten when the article has at least one price; otherwise the values stay as
        /// they were.
        /// </summary>
        private int _KeyAgru;
        private byte _KeyAaus;

        /// <summary>
        /// Protected factory so a subclass can supply a different EAN converter.
        /// </summary>
        protected Func<IList<Aean>, EanInPosRefWandler>
            _EanInPosRefWandler = 
            eanGroessenliste => new EanInPosRefWandler(eanGroessenliste);

        public KatalogPreisWandler()
        {
            _MaxPosRefErmittler = new MaxPosRefErmittler();
            _PreisNormalisierer = new PreisNormalisierer();
        }

        public KatalogPreisWandler(
            IMaxPosRefErmittler maxPosRefErmittler,
            IPreisNormalisierer preisNormalisierer)
        {
            _MaxPosRefErmittler = maxPosRefErmittler;
            _PreisNormalisierer = preisNormalisierer;
        }

        public Artikelpreise Wandle(
            ServerParameter serverParameter,
            Artikel artikel, IList<KatalogArtikelPreis> katalogPreise)
        {
            // Converter and keys must be set before the prices are built, because every new
            // position reads them.
            _Wandler = _EanInPosRefWandler(artikel.AeanGroessenListe);
            _HoleKeyWerte(artikel);

            var preise = _ErzeugeArtikelpreiseAus(katalogPreise);
            _NormalisierePreise(serverParameter, artikel, preise);

            return preise;
        }

        private void _HoleKeyWerte(Artikel artikel)
        {
            // An article without prices keeps the current key values instead of failing.
            if (artikel.Preise == null || artikel.Preise.Count <= 0)
            {
                return;
            }

            _KeyAgru = artikel.Preise[0].Ek.arek_key_agru;
            _KeyAaus = artikel.Preise[0].Ek.arek_key_aaus;
        }

        private Artikelpreise _ErzeugeArtikelpreiseAus(
            IEnumerable<KatalogArtikelPreis> katalogPreise)
        {
            var artikelpreise = new Artikelpreise
                {
                    Preise = new ObservableCollection<PreisPosition>()
                };

            foreach (var pos in katalogPreise)
            {
                _ErzeugePreisAus(pos, artikelpreise);
            }

            // If every entry was null or had an unmapped EAN, the list is empty and the call
            // fails, naming the group key.
            if (artikelpreise.Preise.Count == 0)
            {
                throw new InvalidDataException(
                    "Keine ArtikelPreise: KeyAgru " + _KeyAgru);
            }

            return artikelpreise;
        }

        private void _NormalisierePreise(ServerParameter serverParameter,
                                         IArtikel artikel,
                                         Artikelpreise artikelpreise)
        {
            // The upper bound comes from the article's size run (agru_gg) and is passed on to the
            // normaliser.
            var maxPosRef = _MaxPosRefErmittler.ErmittleMaxPosRefFuer(
                serverParameter, artikel.Grunddaten.agru_gg);

            _PreisNormalisierer.NormalisierePreiseIn(artikelpreise, maxPosRef);
        }

        private void _ErzeugePreisAus(KatalogArtikelPreis pos,
            Artikelpreise artikelpreise)
        {
            if (pos == null)
            {
                return;
            }

            var posRef = _Wandler.ErmittlePosRefFuer(pos.Ean);
            // A position of 0 is treated as "EAN not in the size list", and the catalogue entry is
            // dropped.
            if (posRef == 0)
            {
                return;
            }

            // The purchase gross comes from EkInHauswaehrung and the target sale price from
            // VkInHauswaehrung. Both sides are active and share the position and the keys, and
            // arvk_mond is set to 0.
            var katalogPosition = new PreisPosition
                {
                    Ek = new Arek
                        {
                            arek_aktiv = true,
                            arek_brutto = pos.EkInHauswaehrung,
                            arek_ek_waer = pos.EkWaehrung,
                            arek_pos_ref = posRef,
                            arek_key_agru = _KeyAgru,
                            arek_key_aaus = _KeyAaus
                        },
                    Vk = new Arvk
                        {
                            arvk_aktiv = true,
                            arvk_vk_soll = pos.VkInHauswaehrung,
                            arvk_pos_ref = posRef,
                            arvk_mond = 0,
                            arvk_key_agru = _KeyAgru,
                            arvk_key_aaus = _KeyAaus
                        }
                };

            artikelpreise.Preise.Add(katalogPosition);
        }
    }
}
