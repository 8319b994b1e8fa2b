/*
 * Integration tests for the directory uploaders, each sending a local folder's files to the FTP
 * directories of the edem rows for its format. _LegeServerAn writes edem rows pointing at the test
 * FTP server and creates their directories under the FTP root. _Ordner fills a fresh local folder.
 * _AufDemServer and _Dateien then list what reached the server and what is left locally, sorted
 * ordinally so the array comparisons are stable.
 */
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.Ftp;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job P2: die Verzeichnis-Hochlader laden die Dateien eines Ordners zum FTP-Server der
    /// edem-Zeile ihres Formats und verschieben sie danach nach OLD.
    /// </summary>
    [Collection("Umgebung")]
    public class VerzeichnisHochladerTests
    {
        private readonly Umgebung _Umgebung;

        public VerzeichnisHochladerTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
        }

        /// <summary>
        /// Legt je Eintrag (edem, Format, Verzeichnis, Bildverzeichnis) eine edem-Zeile und ihre
        /// Verzeichnisse auf dem FTP-Server an.
        /// </summary>
        private void _LegeServerAn(params string[][] zeilen)
        {
            // Removes all earlier edem rows, so an uploader only sees the rows of this test.
            Umgebung.Leere("edem");
            foreach (var z in zeilen)
            {
                // z[0] is edem_edem, z[1] the format and z[2] the directory. The image directory
                // is SQL NULL when a fourth element is missing.
                Umgebung.Sql($@"INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis, edem_bildverzeichnis)
                    VALUES (1, {z[0]}, '{z[1]}', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', '{z[2]}', {(z.Length > 3 ? "'" + z[3] + "'" : "NULL")})");
                // Creates the data directory and, if given, the image directory on the server
                // side, since the uploader expects them to exist.
                foreach (var verzeichnis in z.Skip(2))
                    Directory.CreateDirectory(Path.Combine(_Umgebung.FtpVerzeichnis, verzeichnis));
            }
        }

        private static string _Ordner(params string[] dateien)
        {
            var ordner = Umgebung.NeuesVerzeichnis();
            foreach (var datei in dateien)
                File.WriteAllText(Path.Combine(ordner, datei), datei);
            return ordner;
        }

        private string[] _AufDemServer(string verzeichnis)
        {
            // Top-level files only, so subdirectories such as the Sabu task folders do not show up
            // in the root listing.
            return Directory.GetFiles(Path.Combine(_Umgebung.FtpVerzeichnis, verzeichnis)).Select(Path.GetFileName).OrderBy(d => d, System.StringComparer.Ordinal).ToArray();
        }

        private static string[] _Dateien(string ordner)
        {
            // Paths relative to the folder, searched recursively, with '/' separators, so files
            // moved into OLD appear as "OLD/name" on every platform.
            return Directory.GetFiles(ordner, "*", SearchOption.AllDirectories).Select(d => d.Substring(ordner.Length + 1).Replace('\\', '/')).OrderBy(d => d, System.StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void LadeVerzeichnisHoch_laedt_zum_Server_des_Formats_und_laesst_Dateien_ohne_Endung_liegen()
        {
            // The SLSMON row points to a second directory, to show that the VEMT uploader ignores
            // rows of other formats.
            _LegeServerAn(new[] { "1", "VEMT", "vemt1" }, new[] { "2", "SLSMON", "slsmon1" });
            var ordner = _Ordner("a.xml", "b.csv", "LIESMICH");

            new VemtVerzeichnisHochlader().LadeVerzeichnisHoch(Umgebung.Parameter, ordner);

            Assert.Equal(new[] { "a.xml", "b.csv" }, _AufDemServer("vemt1"));
            Assert.Empty(_AufDemServer("slsmon1"));
            // The uploaded files go into OLD, and the file without an extension stays where it
            // was.
            Assert.Equal(new[] { "LIESMICH", "OLD/a.xml", "OLD/b.csv" }, _Dateien(ordner));
        }

        [Fact]
        public void Schaufenster_laedt_zu_jedem_Server_und_verschiebt_erst_nach_dem_letzten()
        {
            // Two rows with the same format. The file must reach both servers and is moved into
            // OLD only once, after the last upload.
            _LegeServerAn(new[] { "3", "SFEXPORT", "sf1" }, new[] { "4", "SFEXPORT", "sf2" });
            var ordner = _Ordner("a.xml");

            new SchaufensterArtikelVerzeichnisHochlader(new VerzeichnisBasisOperationen(), new SchaufensterDateiHochlader(), new EdemImplementation())
                .LadeVerzeichnisHoch(Umgebung.Parameter, ordner);

            Assert.Equal(new[] { "a.xml" }, _AufDemServer("sf1"));
            Assert.Equal(new[] { "a.xml" }, _AufDemServer("sf2"));
            Assert.Equal(new[] { "OLD/a.xml" }, _Dateien(ordner));
        }

        [Theory]
        [InlineData("S24EXPORT")]
        [InlineData("SF24EXPORT")]
        public void Schuhe24_und_Shopfair24_senden_xml_als_Datei_jpg_als_Bild_und_sonst_nichts(string format)
        {
            // One row whose data and image directories are named after the format, so the two
            // theory cases do not share directories.
            _LegeServerAn(new[] { "5", format, format + "d", format + "b" });
            var ordner = _Ordner("a.xml", "b.jpg", "c.txt", "d.XML");
            var hochlader = format == "S24EXPORT"
                ? (IVerzeichnisHochlader)new Schuhe24VerzeichnisHochlader()
                : new Shopfair24VerzeichnisHochlader();

            hochlader.LadeVerzeichnisHoch(Umgebung.Parameter, ordner);

            Assert.Equal(new[] { "a.xml" }, _AufDemServer(format + "d"));
            Assert.Equal(new[] { "b.jpg" }, _AufDemServer(format + "b"));
            // c.txt is not sent, and d.XML is not sent either, which shows that the extension
            // check is case-sensitive. Only files that were sent are moved into OLD.
            Assert.Equal(new[] { "OLD/a.xml", "OLD/b.jpg", "c.txt", "d.XML" }, _Dateien(ordner));
        }

        [Fact]
        public void Sabu_laedt_je_Task_in_sein_Verzeichnis_und_verschiebt_erst_nach_dem_zweiten()
        {
            _LegeServerAn(new[] { "6", "SABUEXPORT", "sabu" });
            // The Sabu uploader writes into one subdirectory per task below its edem directory,
            // and these are created here first.
            foreach (var task in new[] { Tasks.StrichetikettBarcodeDrucken, Tasks.Lieferinformationen })
                Directory.CreateDirectory(Path.Combine(_Umgebung.FtpVerzeichnis, "sabu", task.ToString()));
            var ordner = _Ordner("a.xml");

            // 6m is the edem number of the row inserted above.
            new SabuVerzeichnisHochlader(new VerzeichnisBasisOperationen(), new SabuDateiHochlader(), new EdemImplementation())
                .LadeSabuDateienHoch(Umgebung.Parameter, 6m, ordner);

            Assert.Equal(new[] { "a.xml" }, _AufDemServer("sabu/" + Tasks.StrichetikettBarcodeDrucken));
            Assert.Equal(new[] { "a.xml" }, _AufDemServer("sabu/" + Tasks.Lieferinformationen));
            // Nothing is placed directly in the Sabu root directory, only in the task folders.
            Assert.Empty(_AufDemServer("sabu"));
            Assert.Equal(new[] { "OLD/a.xml" }, _Dateien(ordner));
        }
    }
}
