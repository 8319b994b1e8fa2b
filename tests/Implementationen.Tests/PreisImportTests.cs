/*
 * Tests PreisImportierer, which is configured through the chain Setze, Mit and Fuer and does its
 * work in In. In turns catalog purchase prices per EAN into a price list on the Bestellkonditionen
 * and on the article. _LegeStammdatenAn fills the currency, exchange rate, calculation, rounding
 * and price-point tables. _Artikel and _KatalogPreise give one article whose stored price and
 * catalog prices drive every expected number. The second test leaves out the exchange rate to show
 * that In throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Regeln des Preisimports aus dem Webkatalog (W6): Umrechnung in die Hauswährung, Staffeln
    /// (gleiche Preise zusammengefasst, letzte auf die größte Größe), Rabatt aus der Originalstaffel,
    /// Kalkulation nach Warengruppe und EK-Stufe, Rundung auf den Münzwert, Eckpreise.
    /// </summary>
    [Collection("Umgebung")]
    public class PreisImportTests
    {
        public PreisImportTests(Umgebung umgebung)
        {
        }

        /// <summary>
        /// Calculation rows: default 2.00, WG1 from 0 at 2.33, WG1 from 100 at 3.00 with
        /// kalk_zugabe set, and a WG2 row for supplier 7; one price point maps 260 to 269.99 onto
        /// 269.00.
        /// </summary>
        private static void _LegeStammdatenAn(bool mitKurs)
        {
            Umgebung.Leere("mans", "opti", "lein", "rabf", "kurs", "kalk", "akep", "akek", "grps");
            Umgebung.Sql(@"INSERT INTO mans (mans_mandant, mans_waer) VALUES (1, 'EUR');
                INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 350, '5'), (1, 351, '2'), (1, 26, '1');
                INSERT INTO lein (lein_mandant, lein_key_lief, lein_eckpreisrundung) VALUES (1, 0, 1);
                INSERT INTO rabf (rabf_mandant, rabf_key_lief, rabf_reihenfolge, rabf_rabatt) VALUES (1, 7, 1, 10);
                INSERT INTO kalk (kalk_mandant, kalk_key_kalk, kalk_warengrp, kalk_key_lief, kalk_ab, kalk_kalkulation, kalk_zugabe, kalk_multiplikator)
                    VALUES (1, 1, '', 0, 0, 2.00, 0, 0), (1, 2, 'WG1', 0, 0, 2.33, 0, 0), (1, 3, 'WG1', 0, 100, 3.00, 1, 0), (1, 4, 'WG2', 7, 0, 9.00, 0, 0);
                INSERT INTO akep (akep_mandant, akep_key_akep, akep_waer, akep_von, akep_bis, akep_eckpreis) VALUES (1, 1, 'EUR', 260, 269.99, 269.00);
                INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_int_pos, grps_groesse) VALUES (1, 'G1', 1, 1, '38'), (1, 'G1', 2, 2, '39'), (1, 'G1', 3, 3, '40'), (1, 'G1', 4, 4, '41');");
            // The only rate converts EUR to USD at 1.25; without it the catalog currency has no
            // rate.
            if (mitKurs)
                Umgebung.Sql("INSERT INTO kurs (kurs_mandant, kurs_key_kurs, kurs_waervon, kurs_waerin, kurs_kurs) VALUES (1, 1, 'EUR', 'USD', 1.25)");
        }

        /// <summary>
        /// EANs exist for sizes 1 to 3 only, but the size grid G1 has four sizes. The stored price
        /// sits on size 4, with gross 100 and net 80, and the 20 % discount is read from it.
        /// </summary>
        private static Artikel _Artikel()
        {
            return new Artikel
            {
                Grunddaten = new Agru { agru_key_agru = 500, agru_key_lief = 7, agru_warengrp = "WG1", agru_gg = "G1" },
                Attribute = new Attr(),
                AeanGroessenListe = new List<Aean>
                {
                    new Aean { aean_ean13 = "4000000000011", aean_pos_ref = 1 },
                    new Aean { aean_ean13 = "4000000000028", aean_pos_ref = 2 },
                    new Aean { aean_ean13 = "4000000000035", aean_pos_ref = 3 }
                },
                Artikelpreise = new Artikelpreise
                {
                    Preise = new ObservableCollection<PreisPosition>
                    {
                        new PreisPosition { Ek = new Arek { arek_key_agru = 500, arek_pos_ref = 4, arek_brutto = 100, arek_netto = 80 }, Vk = new Arvk { arvk_pos_ref = 4 } }
                    }
                }
            };
        }

        /// <summary>
        /// Sizes 1 and 2 share 101 USD and size 3 has 137.50 USD, which yields two tiers.
        /// </summary>
        private static List<KatalogArtikelPreis> _KatalogPreise()
        {
            return new List<KatalogArtikelPreis>
            {
                new KatalogArtikelPreis { Ean = "4000000000011", Ek = 101, EkWaehrung = "USD", VkWaehrung = "USD" },
                new KatalogArtikelPreis { Ean = "4000000000028", Ek = 101, EkWaehrung = "USD", VkWaehrung = "USD" },
                new KatalogArtikelPreis { Ean = "4000000000035", Ek = 137.50m, EkWaehrung = "USD", VkWaehrung = "USD" }
            };
        }

        [Fact]
        public void In_rechnet_um_fasst_Staffeln_zusammen_und_kalkuliert_rundet_und_setzt_Eckpreise()
        {
            _LegeStammdatenAn(true);
            var artikel = _Artikel();
            var konditionen = new Bestellkonditionen { KeyLief = 7 };

            // Nothing runs until In, which writes its result to konditionen.
            new PreisImportierer().Setze(_KatalogPreise()).Mit(Umgebung.Parameter).Fuer(artikel).In(konditionen);

            var preise = konditionen.Artikelpreise.Preise.OrderBy(p => p.Ek.arek_pos_ref).ToList();
            // 101 USD = 80.80 EUR (Größe 1 und 2 gleich: eine Staffel bis 2), 137.50 USD = 110.00 EUR auf die größte Größe 4
            Assert.Equal(new byte[] { 2, 4 }, preise.Select(p => p.Ek.arek_pos_ref));
            Assert.Equal(new decimal?[] { 80.80m, 110.00m }, preise.Select(p => p.Ek.arek_brutto));
            // The stored rate 0.8 is the reciprocal of 1.25.
            Assert.All(preise, p => Assert.Equal(0.8m, p.Ek.arek_kurs));
            // Rabatt 20 % aus der Originalstaffel (100 → 80)
            Assert.Equal(new decimal?[] { 64.64m, 88.00m }, preise.Select(p => p.Ek.arek_netto));
            // Warengruppe WG1: bis EK 100 Kalkulation 2.33, ab 100 3.00; 150.61 auf 0.05 aufgerundet, 264.00 in der Eckpreislage 260–269.99
            Assert.Equal(new[] { 2.33m, 3.00m }, preise.Select(p => p.Vk.arvk_aufs));
            // The tier is chosen on the gross purchase price (80.80 below 100, 110.00 above),
            // while the factor applies to the net price: 64.64 × 2.33 = 150.6112 and 88.00 × 3.00
            // = 264.00.
            Assert.Equal(new decimal?[] { 150.65m, 269.00m }, preise.Select(p => p.Vk.arvk_vk_soll));
            // The 3.00 row used for the top tier carries kalk_zugabe 1, and the article is
            // expected to come out flagged.
            Assert.True(artikel.Attribute.attr_zugabefaehig);
            // In puts the same Artikelpreise instance on the article, not a copy.
            Assert.Same(konditionen.Artikelpreise, artikel.Artikelpreise);
        }

        [Fact]
        public void In_ohne_Kurs_fuer_die_Katalogwaehrung_bricht_ab()
        {
            _LegeStammdatenAn(false);

            // A missing rate stops the import with a DataException instead of leaving the prices
            // unconverted.
            Assert.Throws<DataException>(() => new PreisImportierer().Setze(_KatalogPreise()).Mit(Umgebung.Parameter).Fuer(_Artikel()).In(new Bestellkonditionen { KeyLief = 7 }));
        }
    }
}
