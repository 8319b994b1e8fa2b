/*
 * Integration tests for the web catalog client side: supplier search, catalog article search, and
 * taking catalog articles over into the article tables. The supplier and article searches go to
 * the catalog and then complete the hits from the local lief table. Taking an article over needs
 * the larger master-data set from _LegeStammdatenFuerDenImportAn: catalog address, image folder,
 * product-group mapping, seasons and size run. The later tests build on the article keys and EANs
 * this creates.
 */
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI;
using Implementationen.EDI.WebKatalog;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Der Webkatalog (Ersatz stubs/WebKatalog mit katalog.json): P4 Lieferantensuche über
    /// WsLieferantenLader und die Artikelsuche über WebArtikelProxy. Die Kundendaten des Mandanten
    /// gehen verschlüsselt hinaus; der Katalog kennt den Kunden 4000000000017 / K-4711.
    /// </summary>
    [Collection("Umgebung")]
    public class WebKatalogTests : IClassFixture<WebKatalogUmgebung>
    {
        /// <summary>
        /// GLNs of the two catalog suppliers, which are also entered in lief so the hits can be
        /// matched to local suppliers.
        /// </summary>
        private const string _AlpinaSchuh = "4011111000005";
        private const string _AlpinaSport = "4022222000002";

        /// <summary>
        /// The customer number is a parameter so one test can use the number the catalog knows and
        /// another one it rejects. The third supplier in lief is not in the catalog.
        /// </summary>
        private static void _LegeMandantUndLieferantenAn(string vertriebskundennr)
        {
            Umgebung.Leere("mans", "lief");
            Umgebung.Sql($"INSERT INTO dbo.mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr) VALUES (1, '4000000000017', '{vertriebskundennr}')");
            Umgebung.Sql($"INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz, lief_lief) VALUES (1, 1, '{_AlpinaSchuh}', 'ALPSCHUH', '100'), (1, 2, '{_AlpinaSport}', 'ALPSPORT', '200'), (1, 3, '4099999000001', 'ANDERER', '300')");
        }

        [Fact]
        public void WsLieferantenLader_findet_die_Lieferanten_des_Katalogs_und_ergaenzt_sie_aus_lief()
        {
            _LegeMandantUndLieferantenAn("K-4711");
            var lader = new WsLieferantenLader();

            // The search term is lower case, yet both suppliers are found.
            var treffer = lader.SucheLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "alpina" });
            var keiner = lader.SucheLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "Zugspitz" });

            // Name and GLN come from the catalog, while LiefKurz and LiefLief come from the lief
            // row with the same GLN.
            Assert.Equal(new[] { "Alpina Schuh GmbH", "Alpina Sport AG" }, treffer.Select(l => l.Name));
            Assert.Equal(new[] { _AlpinaSchuh, _AlpinaSport }, treffer.Select(l => l.Gln));
            Assert.Equal(new[] { "ALPSCHUH", "ALPSPORT" }, treffer.Select(l => l.LiefKurz));
            Assert.Equal(new[] { "100", "200" }, treffer.Select(l => l.LiefLief));
            Assert.Empty(keiner);
        }

        [Fact]
        public void WsLieferantenLader_gibt_eine_leere_Liste_wenn_der_Katalog_den_Kunden_abweist()
        {
            _LegeMandantUndLieferantenAn("K-0000");

            // A rejected customer gives an empty list, not an exception.
            var treffer = new WsLieferantenLader().HoleLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "Alpina" });

            Assert.Empty(treffer);
        }

        [Fact]
        public void WebArtikelProxy_sucht_die_Katalogartikel_nach_den_Suchangaben()
        {
            // The proxy is called directly with customer GLN and number, without reading the
            // client from the database.
            var lieferant = new WsArtikelListenSuchParameter { KundenGln = "4000000000017", KundenNr = "K-4711", LiefHerstGln = _AlpinaSchuh };
            var keiner = new WsArtikelListenSuchParameter { KundenGln = "4000000000017", KundenNr = "K-4711", LiefHerstGln = _AlpinaSchuh, Warengruppe = "999" };

            var artikel = new WebArtikelProxy().GetArtikelAuswahlNachFilterUndSortierung(lieferant, "Modell DESC");
            // An empty sort string is accepted. Product group 999 matches no catalog article, so
            // the result is an empty list.
            var leer = new WebArtikelProxy().GetArtikelAuswahlNachFilterUndSortierung(keiner, string.Empty);

            Assert.Equal(new[] { 1001, 1002 }, artikel.Select(a => a.ArtikelKey));
            Assert.Equal(new[] { "4011111100011", "4011111200018" }, artikel.Select(a => a.Ean));
            Assert.Equal(new[] { "Alpina Schuh GmbH", "Alpina Sport AG" }, artikel.Select(a => a.HerstellerKurzBez));
            Assert.Empty(leer);
        }

        [Fact]
        public void AuswahlArtikelImplementation_sucht_im_Katalog_und_ergaenzt_die_Kurzbezeichnungen()
        {
            _LegeMandantUndLieferantenAn("K-4711");
            Umgebung.Leere("opti");
            // The implementation takes the catalog address from opti 5055 of the client, so the
            // row is set up before the service is created.
            Umgebung.Sql("INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog')");
            var dienst = new AuswahlArtikelImplementation();

            var zwei = dienst.GetArtikelAuswahlNachFilterUndSortierung(Umgebung.Parameter, new ArtikelListenSuchParameter { LiefHerstGln = _AlpinaSchuh }, string.Empty);
            var keiner = dienst.GetArtikelAuswahlNachFilterUndSortierung(Umgebung.Parameter, new ArtikelListenSuchParameter { LiefHerstGln = _AlpinaSchuh, Warengruppe = "999" }, string.Empty);

            Assert.Equal(new[] { 1001, 1002 }, zwei.Inhalt.Select(a => a.ArtikelKey));
            // The supplier short name comes from lief through the supplier GLN of the search. That
            // is why both hits show ALPSCHUH, even though the manufacturer of 1002 is the other
            // supplier.
            Assert.Equal(new[] { "ALPSCHUH", "ALPSCHUH" }, zwei.Inhalt.Select(a => a.LieferantenKurzBez));
            Assert.Empty(keiner.Inhalt);
        }

        /// <summary>
        /// Mandant, Lieferant Alpina Schuh (Lieferant von 1001 und 1002, Hersteller von 1001),
        /// Hersteller Alpina Sport, Standard-Lieferanteneinstellungen, Artikelnummernaufbau,
        /// Katalogadresse, Bildordner, die Umsetzung der Warengruppe 110 je Lieferant (agru_key_lief: der Hersteller), die Saison Sommer 2024
        /// und der FEDAS-Größengang EU36-46 (40, 41), aus dem der Import den Größengang anlegt.
        /// </summary>
        private static string _LegeStammdatenFuerDenImportAn()
        {
            var bildpfad = Umgebung.NeuesVerzeichnis();
            // Every table the takeover reads or writes, emptied so the new articles get keys 1 and
            // 2.
            Umgebung.Leere("mans", "lief", "lein", "arau", "opti", "kalk", "akep", "rabf", "kurs", "frgg", "grga", "grps", "agru", "aaus", "attr", "aean", "arek", "arvk", "gebe", "kums", "wgru", "sais");
            // kums maps import group 110 to 410 for supplier key 1 and to 420 for key 2, and the
            // key is taken from agru_key_lief. frgg holds the size run EU36-46 with sizes 40 and
            // 41 at positions 1 and 2.
            Umgebung.Sql($@"INSERT INTO dbo.mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_waer) VALUES (1, '4000000000017', 'K-4711', 'EUR');
                INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz, lief_lief) VALUES (1, 1, '{_AlpinaSchuh}', 'ALPSCHUH', '100'), (1, 2, '{_AlpinaSport}', 'ALPSPORT', '200');
                INSERT INTO dbo.lein (lein_mandant, lein_key_lief) VALUES (1, 0);
                INSERT INTO dbo.arau (arau_mandant, arau_key_gebe, arau_pos, arau_eigenschaft, arau_laenge) VALUES (1, 1, 1, 'Artikelnummer', 7);
                INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog'), (1, 5000, '{bildpfad}');
                INSERT INTO dbo.gebe (gebe_mandant, gebe_key_gebe, gebe_len_wgru) VALUES (1, 1, 3);
                INSERT INTO dbo.kums (kums_mandant, kums_kategorie, kums_imp_art, kums_key_dimk, kums_imp_bez, kums_wawi_key) VALUES (1, 'wgru', 'L', 1, '110', '410'), (1, 'wgru', 'L', 2, '110', '420');
                INSERT INTO dbo.wgru (wgru_mandant, wgru_warengrp, wgru_bez) VALUES (1, '410', 'Wanderschuhe'), (1, '420', 'Trekkingschuhe');
                INSERT INTO dbo.sais (sais_mandant, sais_key_saison, sais_bez, sais_jzkz, sais_von, sais_bis, sais_saison) VALUES (1, 7, 'Sommer 2024', 1, '2024-03-01', '2024-08-31', 'S24'), (1, 8, 'Winter 2024', 2, '2024-09-01', '2025-02-28', 'W24');
                INSERT INTO dbo.frgg (frgg_gg, frgg_refgg, frgg_herkunft, frgg_pos_ref, frgg_eingabegroesse, frgg_druckgroesse) VALUES ('EU36-46', 'EU36-46', 1, 1, '40', '40'), ('EU36-46', 'EU36-46', 1, 2, '41', '41');");
            return bildpfad;
        }

        [Fact]
        public void UebernehmeArtikel_legt_die_Katalogartikel_mit_Stammdaten_Bild_Groessengang_EANs_und_Preisen_an()
        {
            var bildpfad = _LegeStammdatenFuerDenImportAn();
            var dienst = new AuswahlArtikelImplementation();

            // Two catalog articles are taken over one after the other. Their agru keys 1 and 2 are
            // what the assertions below query.
            var antwort = dienst.UebernehmeArtikel(Umgebung.Parameter,
                new AuswahlArtikel { ArtikelKey = 1001, KatalogKey = 10, LieferantenGln = _AlpinaSchuh, Ean = "4011111100011" });
            var zweite = dienst.UebernehmeArtikel(Umgebung.Parameter,
                new AuswahlArtikel { ArtikelKey = 1002, KatalogKey = 10, LieferantenGln = _AlpinaSchuh, Ean = "4011111200018" });

            // The error object is passed as the assertion message so a failure shows its text.
            Assert.False(antwort.Fehler.HatFehler(), antwort.Fehler.ToString());
            Assert.False(zweite.Fehler.HatFehler(), zweite.Fehler.ToString());
            // Der Größengang kommt aus dem FEDAS-Größengang des Katalogartikels (angelegt aus frgg).
            Assert.Equal("EU36-46|1|1|1", Umgebung.Sql("SELECT CONCAT_WS('|', agru_gg, agru_key_lief, agru_key_lief_gh, agru_edi_artikel) FROM agru JOIN aaus ON aaus_key_agru = agru_key_agru JOIN attr ON attr_key_agru = agru_key_agru WHERE agru_key_agru = 1"));
            // The catalog EAN of size 41 is added next to the EAN that was passed in, and each EAN
            // gets the position and original size of its size in the run.
            Assert.Equal("4011111100011|1|40;4011111100028|2|41", Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT_WS('|', aean_ean13, aean_pos_ref, aean_originalgroesse) ORDER BY aean_ean13 SEPARATOR ';') FROM aean WHERE aean_key_agru = 1"));
            // Modell, Bestellnummern (die des Herstellers geht in aaus_lianr), Warengruppe (EAS 110
            // über kums des Herstellers), FEDAS, Saison (2024, Kennzeichen 1), Katalog und je Artikel ein eigenes Bild.
            Assert.Equal("1|Trekking Pro|410|S24|7|H-100|AS-100|312100|K24|Sommer 2024|101.jpg;2|Trekking Light|420|S24|7|H-200|AS-200|312200|K24|Sommer 2024|201.jpg",
                Umgebung.Sql(@"SELECT GROUP_CONCAT(CONCAT_WS('|', agru_artnr, agru_libez, agru_warengrp, agru_saison, agru_key_saison, aaus_lianr, attr_lief_artnr, attr_ofedas, aaus_katalognr, attr_katalog_bez, aaus_bild_name)
                    ORDER BY agru_artnr SEPARATOR ';') FROM agru JOIN aaus ON aaus_key_agru = agru_key_agru JOIN attr ON attr_key_agru = agru_key_agru"));
            // The images are actually copied into the folder from opti 5000, one file per article.
            Assert.Equal(new[] { "101.jpg", "201.jpg" }, System.IO.Directory.GetFiles(bildpfad).Select(System.IO.Path.GetFileName).OrderBy(n => n));
            // Beide Größen kosten gleich: eine Staffel bis zur größten Größe.
            Assert.Equal("2|45.50|99.95", Umgebung.Sql("SELECT CONCAT_WS('|', arek_pos_ref, arek_brutto, arvk_vk_soll) FROM arek JOIN arvk ON arvk_key_agru = arek_key_agru AND arvk_pos_ref = arek_pos_ref WHERE arek_key_agru = 1"));
            // The response also carries the order conditions of the new article, with supplier
            // key, short name and the same price stage.
            Assert.Equal(1, antwort.Bestellkonditionen.KeyLief);
            Assert.Equal("ALPSCHUH", antwort.Bestellkonditionen.Lieferant);
            Assert.Equal(new decimal?[] { 45.50m }, antwort.Bestellkonditionen.Artikelpreise.Preise.Select(p => p.Ek.arek_brutto));
        }

        [Fact]
        public void HoleKatalogArtikelOderKonditionen_gibt_die_Konditionen_eines_vorhandenen_Artikels()
        {
            _LegeStammdatenFuerDenImportAn();
            var dienst = new AuswahlArtikelImplementation();
            // Creates article 1 first, so the call below finds it and must not import it again.
            dienst.UebernehmeArtikel(Umgebung.Parameter, new AuswahlArtikel { ArtikelKey = 1001, KatalogKey = 10, LieferantenGln = _AlpinaSchuh, Ean = "4011111100011" });

            var antwort = new AuswahlArtikelImplementation().HoleKatalogArtikelOderKonditionen(Umgebung.Parameter, 1, 1, _AlpinaSchuh, null, null);

            Assert.False(antwort.Fehler.HatFehler(), antwort.Fehler.ToString());
            Assert.Equal(1, antwort.Bestellkonditionen.KeyAgru);
            Assert.Equal(1, antwort.Bestellkonditionen.KeyLief);
            Assert.Equal(new decimal?[] { 45.50m }, antwort.Bestellkonditionen.Artikelpreise.Preise.Select(p => p.Ek.arek_brutto));
            // Still only one article: an existing article returns its conditions and is not
            // created a second time.
            Assert.Equal("1", Umgebung.Sql("SELECT COUNT(*) FROM agru").ToString());
        }

        [Fact]
        public void ErgaenzeEansFuerAuswahlArtikel_traegt_die_EANs_des_Katalogs_beim_vorhandenen_Artikel_ein()
        {
            _LegeStammdatenFuerDenImportAn();
            // A pre-existing article 7/1 with size run EU36-46 and no EANs. The catalog EANs must
            // be assigned to it by size.
            Umgebung.Sql(@"INSERT INTO dbo.agru (agru_mandant, agru_key_agru, agru_key_lief, agru_key_herst, agru_gg) VALUES (1, 7, 1, 1, 'EU36-46');
                INSERT INTO dbo.aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus) VALUES (1, 7, 1);
                INSERT INTO dbo.attr (attr_mandant, attr_key_agru, attr_key_aaus) VALUES (1, 7, 1);
                INSERT INTO dbo.grps (grps_mandant, grps_gg, grps_pos_ref, grps_int_pos, grps_groesse, grps_originalgroesse) VALUES (1, 'EU36-46', 1, 1, '40', '40'), (1, 'EU36-46', 2, 2, '41', '41');
                INSERT INTO dbo.grga (grga_mandant, grga_gg, grga_gg_herkunft) VALUES (1, 'EU36-46', 'EU36-46');");

            var antwort = new AuswahlArtikelImplementation().ErgaenzeEansFuerAuswahlArtikel(Umgebung.Parameter,
                new AuswahlArtikel { ArtikelKey = 1001, KatalogKey = 10, LieferantenGln = _AlpinaSchuh, Ean = "4011111100011" }, 7, 1);

            Assert.Null(antwort.Fehlermeldung);
            // Both catalog EANs are added to article 7 variant 1, at the positions of the sizes 40
            // and 41 in grps.
            Assert.Equal("4011111100011|7|1|1;4011111100028|7|1|2", Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT_WS('|', aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) ORDER BY aean_ean13 SEPARATOR ';') FROM aean"));
            Assert.Equal(2, antwort.AeanAnzeigeListe.Count);
        }

        [Fact]
        public void ErgaenzeEansFuerKeyAgru_findet_den_Katalogartikel_ueber_die_Bestellnummer_des_Artikels()
        {
            _LegeStammdatenFuerDenImportAn();
            // This time the article has no catalog reference but an order number, which matches
            // the manufacturer order number the catalog holds for article 1001.
            Umgebung.Sql(@"INSERT INTO dbo.agru (agru_mandant, agru_key_agru, agru_key_lief, agru_key_herst, agru_gg) VALUES (1, 7, 1, 1, 'EU36-46');
                INSERT INTO dbo.aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus, aaus_lianr) VALUES (1, 7, 1, 'H-100');
                INSERT INTO dbo.attr (attr_mandant, attr_key_agru, attr_key_aaus) VALUES (1, 7, 1);
                INSERT INTO dbo.grps (grps_mandant, grps_gg, grps_pos_ref, grps_int_pos, grps_groesse, grps_originalgroesse) VALUES (1, 'EU36-46', 1, 1, '40', '40'), (1, 'EU36-46', 2, 2, '41', '41');
                INSERT INTO dbo.grga (grga_mandant, grga_gg, grga_gg_herkunft) VALUES (1, 'EU36-46', 'EU36-46');");
            var dienst = new AuswahlArtikelImplementation();

            var antwort = dienst.ErgaenzeEansFuerKeyAgru(Umgebung.Parameter, 7, 1);
            // Key 99 does not exist, so an error message comes back instead of an exception.
            var unbekannt = dienst.ErgaenzeEansFuerKeyAgru(Umgebung.Parameter, 99, 1);

            Assert.Null(antwort.Fehlermeldung);
            Assert.Equal("4011111100011|7|1|1;4011111100028|7|1|2", Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT_WS('|', aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) ORDER BY aean_ean13 SEPARATOR ';') FROM aean"));
            // The message names the missing article as key/variant.
            Assert.StartsWith("Für den Artikel 99/1 ", unbekannt.Fehlermeldung);
        }
    }
}
