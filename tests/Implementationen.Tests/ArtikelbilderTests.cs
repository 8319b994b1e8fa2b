using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ElvoNex.FTP;
using ElvoNex.Tools;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Artikelbilder: W3 (ArtikelbilderDowload lädt die Bilder der EDI-Artikel ohne Bild aus dem
    /// Webkatalog-Ersatz) und T11 (Photobox-Import vom FTP-Server der PHOTBOXIMP-Zeile), beide
    /// mit dem BildSkalierer (640 x 480, 51200 Bytes).
    /// </summary>
    [Collection("Umgebung")]
    public class ArtikelbilderTests : IClassFixture<WebKatalogUmgebung>
    {
        private readonly Umgebung _Umgebung;

        public ArtikelbilderTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
        }

        /// <summary>
        /// Ein JPEG mit Rauschen, das sich schlecht packen lässt.
        /// </summary>
        private static void _SchreibeBild(string datei, int breite, int hoehe)
        {
            var zufall = new Random(breite * hoehe);
            using (var bild = new Bitmap(breite, hoehe))
            {
                for (var x = 0; x < breite; x++)
                    for (var y = 0; y < hoehe; y++)
                        bild.SetPixel(x, y, Color.FromArgb(zufall.Next(256), zufall.Next(256), zufall.Next(256)));
                bild.Save(datei, ImageFormat.Jpeg);
            }
        }

        private static Size _Groesse(string datei)
        {
            using (var bild = Image.FromStream(new MemoryStream(File.ReadAllBytes(datei))))
                return bild.Size;
        }

        private static object _Bildname(int keyAgru)
        {
            return Umgebung.Sql($"SELECT aaus_bild_name FROM dbo.aaus WHERE aaus_key_agru = {keyAgru} AND aaus_key_aaus = 1");
        }

        [Fact]
        public void Lade_speichert_die_Bilder_der_EDI_Artikel_ohne_Bild_und_zaehlt_die_EAN_ohne_Katalogbild()
        {
            var bildpfad = Umgebung.NeuesVerzeichnis();
            Umgebung.Leere("mans", "opti", "lief", "agru", "aaus", "attr", "aean");
            Umgebung.Sql("INSERT INTO dbo.mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_land) VALUES (1, '4000000000017', 'K-4711', 'DE')");
            Umgebung.Sql($"INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5000, '{bildpfad}')");
            Umgebung.Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_kurz) VALUES (1, 1, 'ALPSCHUH'), (1, 2, 'ALPSPORT')");
            Umgebung.Sql(@"INSERT INTO dbo.agru (agru_mandant, agru_key_agru, agru_anr, agru_matchcode, agru_libez, agru_key_lief, agru_key_herst, agru_edi_artikel) VALUES
                (1, 1, '100', '100', 'Trekking Pro', 1, 1, 1), (1, 2, '200', '200', 'Trekking Light', 1, 2, 1),
                (1, 3, '300', '300', 'Fleece', 1, 1, 1), (1, 4, '400', '400', 'Eigener Artikel', 1, 1, 0), (1, 5, '500', '500', 'Mit Bild', 1, 1, 1)");
            Umgebung.Sql(@"INSERT INTO dbo.aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus, aaus_lianr, aaus_bild_name) VALUES
                (1, 1, 1, 'AS-100', NULL), (1, 2, 1, 'AS-200', ''), (1, 3, 1, 'BT-300', NULL), (1, 4, 1, 'X-400', NULL), (1, 5, 1, 'AS-100', 'alt.jpg')");
            Umgebung.Sql(@"INSERT INTO dbo.aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) VALUES
                (1, '4011111100011', 1, 1, 1), (1, '4011111100028', 1, 1, 2), (1, '04011111200018', 2, 1, 1),
                (1, '4033333700015', 3, 1, 1), (1, '4011111100035', 4, 1, 1), (1, '4011111100042', 5, 1, 1)");

            var info = new ArtikelbilderDowload().Lade(Umgebung.Parameter);

            Assert.Equal(new[] { 1, 2 }, info.Liste.Select(a => a.ArtikelKey));
            Assert.Equal(new[] { "Trekking Pro", "Trekking Light" }, info.Liste.Select(a => a.Modell));
            Assert.Equal(new[] { "ALPSCHUH", "ALPSPORT" }, info.Liste.Select(a => a.HerstellerKurzBez));
            Assert.Equal(1, info.AnzahlFehlschlaege);
            Assert.False(info.Fehler.HatFehler());
            Assert.Equal("10001.jpg", _Bildname(1));
            Assert.Equal("20001.jpg", _Bildname(2));
            Assert.Equal(DBNull.Value, _Bildname(3));
            Assert.Equal(DBNull.Value, _Bildname(4));
            Assert.Equal("alt.jpg", _Bildname(5));
            var gross = Path.Combine(bildpfad, "20001.jpg");
            Assert.Equal(new Size(640, 480), _Groesse(gross));
            Assert.True(new FileInfo(gross).Length <= 51200);
            Assert.True(File.Exists(Path.Combine(bildpfad, "10001.jpg")));
            Assert.Equal(2, Directory.GetFiles(bildpfad).Length);
        }

        [Fact]
        public void Photobox_holt_die_jpg_Dateien_speichert_sie_unter_der_Nummer_und_legt_defekte_Bilder_ab()
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            var bildpfad = Umgebung.NeuesVerzeichnis();
            Umgebung.Leere("opti", "edem", "agru", "aaus");
            Umgebung.Sql($"INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5002, '{transfer}'), (1, 5000, '{bildpfad}')");
            Umgebung.Sql($@"INSERT INTO dbo.edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
                VALUES (1, 3, 'PHOTBOXIMP', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'photobox')");
            Umgebung.Sql("INSERT INTO dbo.agru (agru_mandant, agru_key_agru, agru_artnr) VALUES (1, 1, 7001), (1, 2, 7002)");
            Umgebung.Sql("INSERT INTO dbo.aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus) VALUES (1, 1, 1), (1, 1, 2), (1, 2, 1)");
            var ftp = Path.Combine(_Umgebung.FtpVerzeichnis, "photobox");
            Directory.CreateDirectory(ftp);
            _SchreibeBild(Path.Combine(ftp, "A7001.jpg"), 1000, 750);
            File.WriteAllText(Path.Combine(ftp, "7002.jpg"), "kein Bild");
            _SchreibeBild(Path.Combine(ftp, "foto.jpg"), 10, 10);
            File.WriteAllText(Path.Combine(ftp, "7003.txt"), "keine jpg-Datei");
            var konfiguration = new EdemFtpServerKonfiguration();
            konfiguration.SetzeDateiEndungen(new[] { ".jpg" });
            var downloader = new PhotoboxDownloader(konfiguration, new FtpClient(konfiguration, new DateiBasisOperationen()));
            var task = new PhotoboxImportTaskAusfuehrer(new PhotoboxImportierer(new PhotoboxBildBearbeiter(),
                new PhotoboxDownloadAusfuehrer(downloader, new EdemImplementation(), new OptiImplementation(), new VerzeichnisBasisOperationen()),
                new OptiImplementation()));

            task.FuehreAus(new Task(), Umgebung.Parameter);

            Assert.True(task.ExportErfolgreich);
            var bild = Path.Combine(bildpfad, "700101.JPG");
            Assert.Equal(new Size(640, 480), _Groesse(bild));
            Assert.True(new FileInfo(bild).Length <= 51200);
            Assert.True(File.Exists(Path.Combine(bildpfad, "PhotoboxImportFehler", "7002.jpg")));
            Assert.Equal(new[] { "foto.jpg" }, Directory.GetFiles(Path.Combine(transfer, "0003")).Select(Path.GetFileName));
            Assert.Equal(new[] { "7003.txt" }, Directory.GetFiles(ftp).Select(Path.GetFileName));
            Assert.Equal("700101.JPG", _Bildname(1));
            Assert.Equal(DBNull.Value, Umgebung.Sql("SELECT aaus_bild_name FROM dbo.aaus WHERE aaus_key_agru = 1 AND aaus_key_aaus = 2"));
            Assert.Equal(DBNull.Value, _Bildname(2));
        }

        [Fact]
        public void BildSkalierer_haelt_Breite_Hoehe_und_Dateigroesse_ein_und_vergroessert_nicht()
        {
            var verzeichnis = Umgebung.NeuesVerzeichnis();
            var breit = Path.Combine(verzeichnis, "breit.jpg");
            var klein = Path.Combine(verzeichnis, "klein.jpg");
            var eng = Path.Combine(verzeichnis, "eng.jpg");
            _SchreibeBild(breit, 1600, 1000);
            _SchreibeBild(klein, 100, 50);
            _SchreibeBild(eng, 640, 480);
            var skalierer = new BildSkalierer();

            skalierer.VerkleinereUndSpeichereBild(breit, 640, 480, 51200);
            skalierer.VerkleinereUndSpeichereBild(klein, 640, 480, 51200);
            skalierer.VerkleinereUndSpeichereBild(eng, 640, 480, 8000);

            Assert.Equal(new Size(640, 400), _Groesse(breit));
            Assert.True(new FileInfo(breit).Length <= 51200);
            Assert.Equal(new Size(100, 50), _Groesse(klein));
            Assert.True(new FileInfo(eng).Length <= 8000);
            Assert.True(_Groesse(eng).Width < 640);
        }
    }
}
