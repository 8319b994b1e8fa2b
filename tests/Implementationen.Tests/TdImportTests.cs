/*
 * Integration tests for the TD article import, run against the shared test database and FTP
 * server. Each test first empties the tables in _Tabellen and loads master data from
 * TdImportStammdaten.sql. It then drives one part of the import: the full task run from the FTP
 * directory, the file importer alone, the size-run search, the season lookup or the price
 * converter. Results are read back through Umgebung.Sql, mostly as pipe-joined strings built with
 * CONCAT_WS and GROUP_CONCAT, so a single assertion covers several columns or rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T8: TD-Artikelimport. Eine XML-Datei auf dem FTP-Server der TDIMPORT-Zeile wird geholt,
    /// in impk/impa/impg abgelegt, und daraus entstehen Artikel mit EANs, Größengang und Preisen.
    /// </summary>
    [Collection("Umgebung")]
    public class TdImportTests
    {
        /// <summary>
        /// Every table that the master-data script fills or the import writes to. All of them are
        /// emptied before each test, so counts and GROUP_CONCAT results hold only rows from that
        /// test.
        /// </summary>
        private static readonly string[] _Tabellen =
        {
            "mans", "opti", "edem", "lief", "lein", "gebe", "sais", "mwkz", "mwst", "farb", "trmk", "prla", "frgg", "fzgg",
            "grga", "grps", "wgru", "impk", "impa", "impg", "agru", "aaus", "attr", "aean", "arek", "arvk"
        };

        private readonly Umgebung _Umgebung;

        public TdImportTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
        }

        private static string _Daten(string datei)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Daten", datei);
        }

        private static string _LegeStammdatenAn()
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            Umgebung.Leere(_Tabellen);
            Umgebung.Sql(File.ReadAllText(_Daten("TdImportStammdaten.sql"))
                .Replace("@transfer", "'" + transfer + "'").Replace("@port", Umgebung.FtpPort.ToString()));
            return transfer;
        }

        /// <summary>
        /// Umgebung.Sql returns an object, so COUNT(*) results are converted to long before
        /// Assert.Equal compares them with 5L and similar values.
        /// </summary>
        private static long _Anzahl(string sql)
        {
            return Convert.ToInt64(Umgebung.Sql(sql));
        }

        [Fact]
        public void FuehreAus_holt_die_Datei_legt_die_Artikel_an_und_ein_zweiter_Lauf_legt_sie_nicht_noch_einmal_an()
        {
            _LegeStammdatenAn();
            // The task is expected to fetch files from the tdimport directory under the FTP root.
            // That directory is created here because the FTP server only serves files that exist
            // on disk.
            var ftpZiel = Path.Combine(_Umgebung.FtpVerzeichnis, "tdimport");
            Directory.CreateDirectory(ftpZiel);
            File.Copy(_Daten("TdImport.xml"), Path.Combine(ftpZiel, "TD_0001.XML"), true);
            var task = new TdImportTaskAusfuehrer(new EdemFtpServerKonfiguration());

            // A single run downloads TD_0001.XML, stores it in impk/impa/impg and creates the
            // articles. The next assertions check each of these stages in turn.
            task.FuehreAus(new Task(), Umgebung.Parameter);

            // The fetched file is removed from the FTP directory. This is what keeps a second run
            // from importing it again.
            Assert.Empty(Directory.GetFiles(ftpZiel));
            // One impk header per file, carrying its file name, the message id and number from the
            // XML, and status 1.
            Assert.Equal("TD_0001.XML|0|17|1", Umgebung.Sql("SELECT CONCAT_WS('|', impk_dateiname, impk_nachrichtenid, impk_nachrichtennr, impk_status) FROM impk"));
            Assert.Equal("261|1|19.00|010|Schwarz", Umgebung.Sql("SELECT CONCAT_WS('|', impa_key_saison, impa_jzkz, impa_mwst_satz, impa_farbe, impa_farbe_bez) FROM impa WHERE impa_key_impa = 1"));
            // Five size rows over both articles. The CDATA test below shows that the first article
            // has three of them.
            Assert.Equal(5L, _Anzahl("SELECT COUNT(*) FROM impg"));
            Assert.Equal("EUR|49.95|119.95|129.95", Umgebung.Sql("SELECT CONCAT_WS('|', impg_ek_waehrung, impg_ek_netto, impg_vk_soll, impg_vk_mond) FROM impg WHERE impg_key_impa = 1 AND impg_key_impg = 1"));

            // Both articles are joined to their variant (aaus) and share size run 1.20, product
            // group 273515, season 261 and supplier 12.
            Assert.Equal("1200001|1200001|TR-100|1.20|273515|261|1|1|12|ALP;1200002|1200002|TR-200|1.20|273515|261|1|1|12|ALP", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', agru_artnr, agru_matchcode, aaus_lianr, agru_gg, agru_warengrp, agru_key_saison, agru_jzkz, agru_key_mwkz, agru_key_lief, agru_trademark) ORDER BY agru_artnr SEPARATOR ';') " +
                "FROM agru JOIN aaus ON aaus_key_agru = agru_key_agru"));
            // The EANs sort as 13-character strings, so the two that start with zeros come first.
            // pos_ref gives each EAN's place in size run 1.20, and supplier 12 is stored on every
            // EAN.
            Assert.Equal("0004012345200|3|12;0004012345217|4|12;4012345100013|2|12;4012345100020|3|12;4012345100037|4|12",
                Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT_WS('|', aean_ean13, aean_pos_ref, aean_key_lief) ORDER BY aean_ean13 SEPARATOR ';') FROM aean"));
            // The size run 1.20 that the import found or created has sizes 39 to 43 at positions 1
            // to 5.
            Assert.Equal("39,40,41,42,43", Umgebung.Sql("SELECT GROUP_CONCAT(grps_groesse ORDER BY grps_pos_ref) FROM grps WHERE grps_gg = '1.20'"));
            Assert.Equal("1.20", Umgebung.Sql("SELECT grga_gg_herkunft FROM grga"));
            // For product group 273515 the groups 2, 27 and 2735 exist too, one for each prefix
            // level.
            Assert.Equal("2,27,2735,273515", Umgebung.Sql("SELECT GROUP_CONCAT(wgru_warengrp ORDER BY wgru_warengrp) FROM wgru"));
            // One price per article, on the last size (pos_ref 5) of the size run.
            Assert.Equal("5|EUR|49.95|49.95;5|EUR|39.90|39.90", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', arek_pos_ref, arek_ek_waer, arek_ek_lief, arek_netto) ORDER BY arek_key_agru SEPARATOR ';') FROM arek"));
            // The markup is sales price divided by net purchase price, rounded to two places. For
            // example, 119.95 / 49.95 = 2.401 gives 2.40, and 89.95 / 39.90 = 2.254 gives 2.25.
            Assert.Equal("5|119.95|129.95|2.40|4;5|89.95|99.95|2.25|3", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', arvk_pos_ref, arvk_vk_soll, arvk_mond, arvk_aufs, arvk_preislage) ORDER BY arvk_key_agru SEPARATOR ';') FROM arvk"));

            // The same content under a new file name shows that a re-import finds the existing
            // articles by EAN and adds no articles, EANs or prices.
            File.Copy(_Daten("TdImport.xml"), Path.Combine(ftpZiel, "TD_0002.XML"), true);
            task.FuehreAus(new Task(), Umgebung.Parameter);

            // The second run still writes a header with status 1 for the new file, while the
            // counts of articles, EANs and sales prices below stay as they were after the first
            // run.
            Assert.Equal(3L, _Anzahl("SELECT COUNT(*) FROM impk WHERE impk_status = 1"));
            Assert.Equal(2L, _Anzahl("SELECT COUNT(*) FROM agru"));
            Assert.Equal(5L, _Anzahl("SELECT COUNT(*) FROM aean"));
            Assert.Equal(2L, _Anzahl("SELECT COUNT(*) FROM arvk"));

            // A search that finds nothing leaves no keys of the article found before.
            var sucher = new EDI.Artikelimport.ArtikelSucher();
            Assert.True(sucher.SucheArtikel(Umgebung.Parameter, new List<IArtikelGroesse> { new StandardArtikelGroesse { Ean = "4012345100013" } }, 12));
            Assert.False(sucher.SucheArtikel(Umgebung.Parameter, new List<IArtikelGroesse> { new StandardArtikelGroesse { Ean = "4099999999994" } }, 12));
            Assert.Equal(0, sucher.KeyAgru);
        }

        [Fact]
        public void Importiere_liest_CDATA_und_ein_Artikel_ohne_MODELLE_erbt_keine_Modelle_des_vorigen()
        {
            _LegeStammdatenAn();
            // Wraps the first article's name in a CDATA section that holds an ampersand. The
            // import must return the text with the entity decoded.
            var xml = File.ReadAllText(_Daten("TdImport.xml")).Replace("Trailschuh Alpin", "<![CDATA[Trailschuh & Alpin]]>");
            // Cuts out the last MODELLE block, which belongs to the second article. The length
            // runs to just past "</MODELLE>" plus a "\n", so this only works if the data file uses
            // LF line endings.
            var zweiteModelle = xml.LastIndexOf("    <MODELLE>", StringComparison.Ordinal);
            xml = xml.Remove(zweiteModelle, xml.LastIndexOf("</MODELLE>", StringComparison.Ordinal) + "</MODELLE>\n".Length - zweiteModelle);
            var datei = Path.Combine(Umgebung.NeuesVerzeichnis(), "TD_0003.XML");
            File.WriteAllText(datei, xml);

            // Only the file importer runs here, with no FTP step, so just impa/impg are checked.
            new TdDateiImportierer().Importiere(Umgebung.Parameter, datei);

            // The second article, now without models, adds no impa or impg rows. Only the first
            // article's one impa row and three sizes remain.
            Assert.Equal("Trailschuh & Alpin|1|3", Umgebung.Sql("SELECT CONCAT_WS('|', (SELECT GROUP_CONCAT(impa_libez) FROM impa), (SELECT COUNT(*) FROM impa), (SELECT COUNT(*) FROM impg))"));
        }

        [Fact]
        public void Suche_mit_Minusgroessen_faellt_auf_die_anderen_Ermittler_zurueck()
        {
            _LegeStammdatenAn();
            var sucher = new GroessengangSucher();
            // Same parameters as the shared ones, but with IposSelviro set, to show that the
            // search then still falls back to the other determiners.
            var parameter = new ServerParameter { Mandant = Umgebung.Parameter.Mandant, UserId = Umgebung.Parameter.UserId, Editor = Umgebung.Parameter.Editor, IposSelviro = true };

            // With IposSelviro set, the sizes 40 and 41 still resolve to size run 4.20, and 40
            // with 44 match none. A search with no hit returns an empty string, not null.
            Assert.Equal("4.20", sucher.Suche(parameter, new List<string> { "40", "41" }, null, "273515", "273515"));
            Assert.Equal(string.Empty, sucher.Suche(parameter, new List<string> { "40", "44" }, null, "273515", "273515"));
        }

        [Fact]
        public void Suche_versucht_die_Ermittler_in_der_Reihenfolge_des_Enums_Schuh_vor_Fedas()
        {
            _LegeStammdatenAn();
            var sucher = new GroessengangSucher();

            // Sizes 40 and 41 are already found by the Schuh determiner, and Typ records which
            // determiner gave the result.
            Assert.Equal("4.20", sucher.Suche(Umgebung.Parameter, new List<string> { "40", "41" }, null, "273515", "273515"));
            Assert.Equal(ElvoNex.GlobaleDefinitionen.WebService.GgErmittlerTyp.Schuh, sucher.Typ);
            // With the additional size 42, only the FEDAS determiner finds a run (1.20), which
            // shows that Schuh is tried first and FEDAS after it.
            Assert.Equal("1.20", sucher.Suche(Umgebung.Parameter, new List<string> { "40", "41", "42" }, null, "273515", "273515"));
            Assert.Equal(ElvoNex.GlobaleDefinitionen.WebService.GgErmittlerTyp.Fedas, sucher.Typ);
            Assert.Equal(string.Empty, sucher.Suche(Umgebung.Parameter, new List<string> { "40", "44" }, null, "273515", "273515"));
        }

        [Fact]
        public void ErmittleAus_liest_Jahreszeit_und_Jahr_aus_dem_Saisoncode_sonst_die_Saison_fuer_Neuanlagen()
        {
            _LegeStammdatenAn();
            // Adds a season flagged with sais_neuanlage. It is the fallback when no season can be
            // read from the code.
            Umgebung.Sql("INSERT INTO sais (sais_mandant, sais_key_saison, sais_bez, sais_jzkz, sais_von, sais_bis, sais_neuanlage) VALUES (1, 270, 'HW 2026', 2, '2026-08-01', '2027-01-31', 1)");
            var ermittler = new TdSaisonErmittler();

            // Two-digit and four-digit years are both accepted, together with a season
            // abbreviation, and lead to the matching season rows from the master data.
            Assert.Equal(261, ermittler.ErmittleAus(Umgebung.Parameter, "FS 26").sais_key_saison);
            Assert.Equal(251, ermittler.ErmittleAus(Umgebung.Parameter, "HW 2025").sais_key_saison);
            // Text that does not match the short-code pattern, or a year with no season behind it,
            // returns the season flagged for new articles (270).
            Assert.Equal(270, ermittler.ErmittleAus(Umgebung.Parameter, "Frühjahr/Sommer 2026").sais_key_saison);
            Assert.Equal(270, ermittler.ErmittleAus(Umgebung.Parameter, "FS 19").sais_key_saison);
        }

        [Fact]
        public void Wandle_rechnet_die_Preise_je_Preisstufe_um_und_ein_Artikel_ohne_Preise_bleibt_ohne()
        {
            _LegeStammdatenAn();
            var wandler = new StandardArtikelWandlerPreise();
            // The last aean entry, with pos_ref 6 and no matching import size, stands for the end
            // of the size run. The price of the last price stage is placed on its position.
            var artikel = new Artikel
            {
                Ausfuehrung = new Aaus(),
                AeanGroessenListe = new List<Aean>
                {
                    new Aean { aean_ean13 = "1", aean_pos_ref = 1 }, new Aean { aean_ean13 = "2", aean_pos_ref = 2 },
                    new Aean { aean_ean13 = "3", aean_pos_ref = 3 }, new Aean { aean_ean13 = "LetzteGroesse", aean_pos_ref = 6 }
                }
            };
            // Sizes 1 and 2 share one price and size 3 has another, so two price stages are
            // expected. Purchase prices are in CHF at rate 1.1.
            var import = new ImportArtikel
            {
                Artikeldaten = new Impa(),
                Groessen = new List<Impg>
                {
                    new Impg { impg_ean = "1", impg_ek_netto = 20m, impg_vk_soll = 50m, impg_vk_mond = 55m, impg_ek_kurs = 1.1m, impg_vk_kurs = 1, impg_ek_waehrung = "CHF" },
                    new Impg { impg_ean = "2", impg_ek_netto = 20m, impg_vk_soll = 50m, impg_vk_mond = 55m, impg_ek_kurs = 1.1m, impg_vk_kurs = 1, impg_ek_waehrung = "CHF" },
                    new Impg { impg_ean = "3", impg_ek_netto = 30m, impg_vk_soll = 120m, impg_vk_mond = 0m, impg_ek_kurs = 1.1m, impg_vk_kurs = 1, impg_ek_waehrung = "CHF" }
                }
            };

            Assert.False(wandler.Wandle(Umgebung.Parameter, import, artikel).HatFehler());

            var preise = artikel.Artikelpreise.Preise.OrderBy(p => p.Ek.arek_pos_ref).ToList();
            // The first stage ends at size 2, its last equal-priced size. The second stage is
            // stored at pos_ref 6, the last size of the run, and not at 3.
            Assert.Equal(new byte[] { 2, 6 }, preise.Select(p => p.Ek.arek_pos_ref));
            // Net purchase price in home currency is supplier price times rate: 20 × 1.1 = 22.00
            // and 30 × 1.1 = 33.00. arek_ek_lief keeps the supplier's own amount.
            Assert.Equal(new decimal?[] { 22.00m, 33.00m }, preise.Select(p => p.Ek.arek_netto));
            Assert.Equal(new decimal?[] { 20m, 30m }, preise.Select(p => p.Ek.arek_ek_lief));
            // Markup = sales price / converted net price: 50 / 22 = 2.2727 gives 2.27, and 120 /
            // 33 = 3.636 gives 3.64. A zero comparison price (vk_mond 0) does not stop the stage
            // from being created.
            Assert.Equal(new[] { 2.27m, 3.64m }, preise.Select(p => p.Vk.arvk_aufs));
            Assert.Equal(new short[] { 3, 4 }, preise.Select(p => p.Vk.arvk_preislage));
            // The end-of-run entry is removed from the EAN list after the prices are built.
            Assert.DoesNotContain(artikel.AeanGroessenListe, a => a.aean_ean13 == "LetzteGroesse");

            var ohnePreise = new Artikel { Ausfuehrung = new Aaus(), AeanGroessenListe = new List<Aean> { new Aean { aean_ean13 = "1", aean_pos_ref = 1 }, new Aean { aean_ean13 = "LetzteGroesse", aean_pos_ref = 1 } } };
            // All prices are zero, so the converter reports no error and adds no price stage.
            var importOhnePreise = new ImportArtikel { Artikeldaten = new Impa(), Groessen = new List<Impg> { new Impg { impg_ean = "1", impg_ek_netto = 0, impg_vk_soll = 0, impg_vk_mond = 0 } } };

            Assert.False(wandler.Wandle(Umgebung.Parameter, importOhnePreise, ohnePreise).HatFehler());
            Assert.Empty(ohnePreise.Artikelpreise.Preise);
        }
    }
}
