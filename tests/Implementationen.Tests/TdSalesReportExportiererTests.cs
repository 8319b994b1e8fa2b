/*
 * Integration tests for the TD sales report export, which reads bookings (bkor), writes an XML
 * file with one section per branch, uploads it to the FTP directory of the TDSLSRPT edem row,
 * moves it to OLD and logs the booking range in exlo. _Exportierer wires the real loader, file
 * creator, path finder, XML writer, uploader and file operations together. Each test empties its
 * tables and inserts master data and bookings directly. Exportiere returns an empty string on
 * success and a message otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T9: der TD-Verkaufsbericht aus bkor, je Filiale, hochgeladen zum FTP-Server der
    /// TDSLSRPT-Zeile, danach in OLD und im Exportprotokoll exlo.
    /// </summary>
    [Collection("Umgebung")]
    public class TdSalesReportExportiererTests
    {
        private readonly Umgebung _Umgebung;

        public TdSalesReportExportiererTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
        }

        /// <summary>
        /// A new, fully wired exporter for each call, so no state is carried between the first and
        /// the second export. All shared state lives in the database and the directories.
        /// </summary>
        private static TdSalesReportExportierer _Exportierer()
        {
            return new TdSalesReportExportierer(new TdSalesReportDatenLader(),
                new TdSalesReportDateiErsteller(new TdSalesReportTransferPfadErmittler(), new TdXmlDateiErsteller(),
                    new TdVerzeichnisHochlader(), new DateiBasisOperationen(), new VerzeichnisBasisOperationen()));
        }

        [Fact]
        public void Exportiere_schreibt_die_Buchungen_je_Filiale_laedt_hoch_und_exportiert_danach_nur_neuere()
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            var ftpZiel = Path.Combine(_Umgebung.FtpVerzeichnis, "tdslsrpt");
            Directory.CreateDirectory(ftpZiel);
            // The tables the exporter reads, emptied so that exlo starts with no earlier export
            // and file numbers start at 1.
            Umgebung.Leere("mans", "opti", "edem", "exlo", "fili", "aaus", "aean", "grps", "attr", "redu", "pers", "bkor");
            // opti 5002 gets the transfer directory. The extra VEMT edem row checks that the
            // upload picks the row whose format is TDSLSRPT. The booking of client 2 must not
            // appear in client 1's report.
            Umgebung.Sql($@"
INSERT INTO mans (mans_mandant, mans_ilnummer) VALUES (1, '4000000000001');
INSERT INTO opti VALUES (1, 5002, '{transfer}');
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
     VALUES (1, 7, 'TDSLSRPT', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'tdslsrpt'),
            (1, 8, 'VEMT', '127.0.0.1', 1, 'x', 'x', '');
INSERT INTO fili (fili_mandant, fili_key_fili, fili_ilnummer) VALUES (1, 1, '4000000000101'), (1, 2, '4000000000202');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus, aaus_lianr, aaus_farbe) VALUES (1, 100, 1, 'LI-4711', 'ROT');
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref, aean_key_lief, aean_originalgroesse) VALUES (1, '4006381333931', 100, 1, 3, 55, NULL);
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_groesse, grps_originalgroesse) VALUES (1, 'G1', 3, '42', '42 EU');
INSERT INTO attr (attr_mandant, attr_key_agru, attr_key_aaus, attr_farb_id) VALUES (1, 100, 1, 'F12');
INSERT INTO pers VALUES (1, 9, '0815');
INSERT INTO bkor VALUES (1, 101, '2026-12-01 10:00:00', 1, 100, 1, 3, 'G1', -1, 59.95, 49.95, 'R1', 9, 'B', 9),
                        (1, 102, '2026-12-02 11:00:00', 2, 100, 1, 3, 'G1', 1, 59.95, 59.95, NULL, 16, 'B', NULL),
                        (1, 103, '2026-12-02 12:00:00', 2, 100, 1, 3, 'G1', -2, 59.95, 59.95, NULL, 5, 'B', NULL),
                        (2, 105, '2026-12-02 12:00:00', 2, 100, 1, 3, 'G1', -2, 59.95, 59.95, NULL, 9, 'B', NULL);");

            // No client restriction is passed (null). Success is an empty string, not a message.
            Assert.Equal(string.Empty, _Exportierer().Exportiere(Umgebung.Parameter, null));

            var datei = Directory.GetFiles(ftpZiel).Single();
            // The file name ends with a 14-digit time stamp.
            StringAssert(Path.GetFileName(datei));
            var filialen = XDocument.Load(datei).Descendants("SLSRPT").ToList();
            // One SLSRPT section per branch, identified by the branch's ILN from fili.
            Assert.Equal(new[] { "4000000000101", "4000000000202" }, filialen.Select(f => (string)f.Element("ILNFiliale")));
            var verkauf = filialen[0].Descendants("SLSPOS").Single();
            // Prices are written in cents without a separator (59.95 becomes 5995). The personnel
            // number loses its leading zero, and the size comes from grps_originalgroesse. Booking
            // 101 with quantity -1 is written as quantity 1 with function VR.
            Assert.Equal(new[] { "4006381333931", "42 EU", "5995", "4995", "1", "815", "VR" },
                new[] { "Barcode", "Groesse", "VKreg", "VKeff", "Menge", "VerkNr", "PosFunktion" }.Select(n => (string)verkauf.Element(n)));
            // The second branch has a single position, booking 102 with quantity +1, written as
            // UT. Booking 103 is not exported, which is why the logged upper bound below is 102.
            Assert.Equal("UT", (string)filialen[1].Descendants("PosFunktion").Single());
            // After the upload, the local copy is moved into TdSalesReport/OLD under the transfer
            // directory.
            Assert.True(File.Exists(Path.Combine(transfer, "TdSalesReport", "OLD", Path.GetFileName(datei))));
            Assert.Equal(102, Convert.ToInt32(Umgebung.Sql("SELECT exlo_bkor_nummer_bis FROM exlo WHERE exlo_dateinr = 1")));

            Umgebung.Sql("INSERT INTO bkor VALUES (1, 104, '2026-12-03 09:00:00', 1, 100, 1, 3, 'G1', -1, 59.95, 39.95, NULL, 9, 'B', 9)");
            // Waits past one second so that the second file's seconds-resolution time stamp, and
            // so its name, differs from the first.
            System.Threading.Thread.Sleep(1100);
            // The second run starts after the booking number logged in exlo, so only the new
            // booking 104 is exported.
            Assert.Equal(string.Empty, _Exportierer().Exportiere(Umgebung.Parameter, null));

            var zweite = XDocument.Load(Directory.GetFiles(ftpZiel).OrderBy(d => d).Last());
            // The document number goes up with each export and matches exlo_dateinr.
            Assert.Equal("2", (string)zweite.Descendants("DOKUMENTNUMMER").Single());
            Assert.Equal(new[] { "3995" }, zweite.Descendants("VKeff").Select(v => (string)v));
            Assert.Equal(104, Convert.ToInt32(Umgebung.Sql("SELECT exlo_bkor_nummer_bis FROM exlo WHERE exlo_dateinr = 2")));
        }

        [Fact]
        public void Exportiere_ohne_neue_Buchungen_meldet_es_und_schreibt_kein_Protokoll()
        {
            Umgebung.Leere("mans", "exlo", "bkor");
            Umgebung.Sql("INSERT INTO mans (mans_mandant, mans_ilnummer) VALUES (1, '4000000000001')");

            // When there are no bookings, the exporter returns this message and writes no exlo
            // row, so a later run starts from the same point.
            Assert.Equal("Es wurden keine Positionsdaten gefunden.", _Exportierer().Exportiere(Umgebung.Parameter, null));
            Assert.Equal(0L, Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM exlo")));
        }

        [Fact]
        public void Exportiere_ohne_Transferverzeichnis_meldet_den_Fehler_und_schreibt_kein_Protokoll()
        {
            // opti and edem are emptied and not filled again, so there is no transfer directory
            // and no server row. The export finds its data but then fails.
            Umgebung.Leere("mans", "opti", "edem", "exlo", "fili", "aaus", "aean", "grps", "attr", "redu", "pers", "bkor");
            Umgebung.Sql(@"
INSERT INTO mans (mans_mandant, mans_ilnummer) VALUES (1, '4000000000001');
INSERT INTO fili (fili_mandant, fili_key_fili, fili_ilnummer) VALUES (1, 1, '4000000000101');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus, aaus_lianr, aaus_farbe) VALUES (1, 100, 1, 'LI-4711', 'ROT');
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref, aean_key_lief) VALUES (1, '4006381333931', 100, 1, 3, 55);
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_groesse) VALUES (1, 'G1', 3, '42');
INSERT INTO bkor VALUES (1, 101, '2026-12-01 10:00:00', 1, 100, 1, 3, 'G1', -1, 59.95, 49.95, 'R1', 9, 'B', 9);");

            // The failure comes back as a message with this fixed prefix and not as an exception,
            // and no exlo row is written.
            Assert.StartsWith("Beim Export ist ein Fehler aufgetreten: ", _Exportierer().Exportiere(Umgebung.Parameter, null));
            Assert.Equal(0L, Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM exlo")));
        }

        private static void StringAssert(string dateiname)
        {
            // Checks the export file's name pattern.
            Assert.Matches(@"^TdSlsRptExport_0100_001_\d{14}\.xml$", dateiname);
        }
    }
}
