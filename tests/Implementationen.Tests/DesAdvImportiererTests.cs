/*
 * Tests the GS1 CSV delivery-note import into the desk and desp tables. Each test empties the
 * tables and loads a supplier, a branch and one known EAN, writes a small CSV through _Datei and
 * _Lin, and runs the importer against the chosen database connection. The results are read back
 * with single SQL queries that join the columns with CONCAT_WS and GROUP_CONCAT, so each check is
 * one string comparison. The tests change process-wide state: the database connection, the server
 * and database name, and the current directory. They put it back in finally blocks and share the
 * Umgebung xUnit collection, so they do not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job C2: ein GS1-CSV-Lieferavis (ENV, HDR, PAC, LIN, CNT) wird zu desk/desp, direkt und über
    /// ODBC; ein zweiter Import desselben Avis wird eingearbeitet.
    /// </summary>
    [Collection("Umgebung")]
    public class DesAdvImportiererTests
    {
        private const string _Lieferant = "4000000000017";
        private const string _Filiale = "4000000000101";

        /// <summary>
        /// Builds a file with one ENV line, an HDR line, PAC "P1,1", the given LIN lines and a CNT
        /// line. anzahl and summe go into the CNT line unchecked, so a test can write a wrong total
        /// on purpose. Only the filled HDR fields matter; the rest stay empty between commas.
        /// </summary>
        private static string _Datei(string[] zeilen, int anzahl, int summe)
        {
            var hdr = new string[31];
            hdr[0] = "HDR"; hdr[1] = "351"; hdr[2] = "LS-4711"; hdr[3] = "20260301"; hdr[5] = "20260302";
            hdr[8] = "AB-1"; hdr[13] = "BE-9"; hdr[18] = "EAN"; hdr[19] = _Lieferant; hdr[20] = "EAN";
            hdr[21] = "4000000000099"; hdr[22] = "EAN"; hdr[23] = _Filiale;
            var datei = Path.Combine(Umgebung.NeuesVerzeichnis(), "desadv.csv");
            File.WriteAllLines(datei, new[] { "ENV,1,4000000000099", string.Join(",", hdr), "PAC,P1,1" }
                .Concat(zeilen).Concat(new[] { "CNT," + anzahl + "," + summe }));
            return datei;
        }

        private static string _Lin(string ean, int menge)
        {
            // The last field is CSV-quoted with a doubled quote, so its value is Levi"s. The first
            // test expects it stored as Levi´s in desp_auftragsnummer_kunde.
            return "LIN,1,EAN," + ean + "," + menge + ",,,,,,,\"Levi\"\"s\"";
        }

        private static void _Importiere(DatenbankVerbindung verbindung, string datei)
        {
            // DbVerbindung is global, so the finally block resets it to DataSet even when the
            // import throws. Otherwise an ODBC run would leak into the next test.
            Anwendungsdaten.DbVerbindung = verbindung;
            try
            {
                new DesAdvImportierer().Importiere(Umgebung.Parameter, datei);
            }
            finally
            {
                Anwendungsdaten.DbVerbindung = DatenbankVerbindung.DataSet;
            }
        }

        private static void _Stammdaten()
        {
            // Only 4006381333931 is in aean, with group 100, variant 1 and position reference 3.
            // Every other EAN in these tests is unknown to the master data.
            Umgebung.Leere("desk", "desp", "dipr", "lief", "fili", "aean");
            Umgebung.Sql($@"
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer) VALUES (1, 55, '{_Lieferant}');
INSERT INTO fili (fili_mandant, fili_key_fili, fili_ilnummer) VALUES (1, 3, '{_Filiale}');
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) VALUES (1, '4006381333931', 100, 1, 3);");
        }

        [Theory]
        [InlineData(DatenbankVerbindung.DataSet)]
        [InlineData(DatenbankVerbindung.Odbc)]
        public void Importiere_speichert_das_Avis_und_arbeitet_einen_zweiten_Import_ein(DatenbankVerbindung verbindung)
        {
            _Stammdaten();

            _Importiere(verbindung, _Datei(new[] { _Lin("4006381333931", 2), _Lin("4006381333948", 5) }, 2, 7));

            // The supplier GLN in HDR field 19 resolves to supplier key 55, which the test expects
            // in both desk_key_lief and desk_key_herst. The branch GLN in field 23 resolves to key
            // 3.
            Assert.Equal("1|55|55|3|LS-4711|AB-1|BE-9", Umgebung.Sql(
                "SELECT CONCAT_WS('|', COUNT(*), MAX(desk_key_lief), MAX(desk_key_herst), MAX(desk_key_fili), MAX(desk_dokument_id), MAX(desk_auftragsnummer_lieferant), MAX(desk_auftragsnummer_kunde)) FROM desk"));
            // The known EAN gets 100:1:3 from aean, and the unknown one gets nulls, shown as '-'.
            // desp keys count 1 and 2 in file order.
            Assert.Equal("4006381333931:2:100:1:3:1:1:Levi´s,4006381333948:5:-:-:-:2:1:Levi´s", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', desp_eannr, desp_menge_versand, IFNULL(desp_key_agru, '-'), IFNULL(desp_key_aaus, '-'), IFNULL(desp_pos_ref, '-'), desp_key_desp, desp_position, desp_auftragsnummer_kunde) ORDER BY desp_eannr) FROM desp"));

            // This is the same delivery note LS-4711 again. It must update the existing header
            // rather than add one. 931 takes the new quantity 4 and keeps key 1, 948 stays with
            // key 2 although it is absent, and 955 is appended as key 3.
            _Importiere(verbindung, _Datei(new[] { _Lin("4006381333931", 4), _Lin("4006381333955", 1) }, 2, 5));

            Assert.Equal(1L, Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM desk")));
            Assert.Equal("4006381333931:4:1,4006381333948:5:2,4006381333955:1:3", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', desp_eannr, desp_menge_versand, desp_key_desp) ORDER BY desp_eannr) FROM desp"));
        }

        [Fact]
        public void Importiere_nimmt_Mengen_ueber_32767_an()
        {
            _Stammdaten();

            // 40000 is above 32767, the largest value a 16-bit signed integer can hold.
            _Importiere(DatenbankVerbindung.DataSet, _Datei(new[] { _Lin("4006381333931", 40000) }, 1, 40000));

            Assert.Equal(40000L, Convert.ToInt64(Umgebung.Sql("SELECT SUM(desp_menge_versand) FROM desp")));
        }

        [Fact]
        public void Importiere_uebernimmt_Paketnummer_und_Paketanzahl_aus_dem_PAC()
        {
            _Stammdaten();

            _Importiere(DatenbankVerbindung.DataSet, _Datei(new[] { _Lin("4006381333931", 2) }, 1, 2));

            Assert.Equal("1|P1", Umgebung.Sql("SELECT CONCAT_WS('|', MAX(desk_pakete), MAX(desp_paketnummer)) FROM desk JOIN desp ON desp_key_desk = desk_key_desk"));
        }

        [Fact]
        public void Importiere_lehnt_eine_falsche_Gesamtmenge_im_CNT_ab_und_speichert_nichts()
        {
            _Stammdaten();

            // The CNT total is 3 while the single line ships 2. The import must throw and leave
            // desk empty.
            var fehler = Assert.Throws<ArgumentException>(() =>
                _Importiere(DatenbankVerbindung.DataSet, _Datei(new[] { _Lin("4006381333931", 2) }, 1, 3)));

            Assert.Equal(StaticsResourcen.Resourcen["DieGesamtmengeImCntIstFalsch"], fehler.Message);
            Assert.Equal(0L, Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM desk")));
        }

        /// <summary>
        /// Die beiden Einstiege des Hostsystems: über ODBC gespeichert (0), direkt mit falscher
        /// CNT-Gesamtmenge -1 mit Fehlernummer 12 und Fehlertext; direkt in die übergebene zweite
        /// Datenbank dbo2 gespeichert (0), auf einem Server, der nicht antwortet, -1.
        /// </summary>
        [Fact]
        public void DesAdvImportiererOdbc_meldet_Erfolg_ueber_Odbc_und_die_Fehlernummer_direkt()
        {
            _Stammdaten();
            var importierer = new DesAdvImportiererOdbc();
            // Die Fehlerdatei Implementationen.EDI.err entsteht im aktuellen Verzeichnis.
            var verzeichnis = Directory.GetCurrentDirectory();
            // The working directory is process-wide, so it is restored in finally.
            Directory.SetCurrentDirectory(Umgebung.NeuesVerzeichnis());
            try
            {
                Assert.Equal(0, importierer.ImportiereUeberOdbc(_Datei(new[] { _Lin("4006381333931", 2) }, 1, 2), 1, 7));
                Assert.Equal("LS-4711", importierer.AktuelleLieferscheinNummer);
                Assert.Equal("1|2", Umgebung.Sql("SELECT CONCAT_WS('|', COUNT(DISTINCT desk_key_desk), SUM(desp_menge_versand)) FROM desk JOIN desp ON desp_key_desk = desk_key_desk"));

                Umgebung.Leere("desk", "desp");
                // This is a direct import with the CNT total wrong (3 instead of 2). It returns -1
                // and sets Fehlernummer to 12.
                Assert.Equal(-1, importierer.ImportiereDirekt(_Datei(new[] { _Lin("4006381333931", 2) }, 1, 3), 1, 7, "127.0.0.1", "dbo"));
                Assert.Equal(12, importierer.Fehlernummer);
                Assert.Equal(StaticsResourcen.Resourcen["DieGesamtmengeImCntIstFalsch"], importierer.Fehlertext);
                Assert.Equal(0L, Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM desk")));

                // The second database dbo2 gets empty copies of the six tables, then the supplier
                // and branch rows. It gets no aean rows.
                foreach (var tabelle in new[] { "desk", "desp", "dipr", "lief", "fili", "aean" })
                    Umgebung.Sql($"DROP TABLE IF EXISTS dbo2.{tabelle}; CREATE TABLE dbo2.{tabelle} LIKE dbo.{tabelle}");
                Umgebung.Sql("INSERT INTO dbo2.lief SELECT * FROM dbo.lief; INSERT INTO dbo2.fili SELECT * FROM dbo.fili");
                Assert.Equal(0, importierer.ImportiereDirekt(_Datei(new[] { _Lin("4006381333931", 2) }, 1, 2), 1, 7, "127.0.0.1", "dbo2"));
                Assert.Equal(-1, importierer.ImportiereDirekt(_Datei(new[] { _Lin("4006381333931", 2) }, 1, 2), 1, 7, "127.0.0.9", "dbo2"));
                Assert.NotEmpty(importierer.Fehlertext);
                // DbServer and DbName are cleared before the check query. The check then expects
                // the one saved header in dbo2 and none in dbo.
                Anwendungsdaten.DbServer = Anwendungsdaten.DbName = null;
                Assert.Equal("1|0", Umgebung.Sql("SELECT CONCAT_WS('|', (SELECT COUNT(*) FROM dbo2.desk), (SELECT COUNT(*) FROM dbo.desk))"));
            }
            finally
            {
                Anwendungsdaten.DbServer = Anwendungsdaten.DbName = null;
                Anwendungsdaten.DbVerbindung = DatenbankVerbindung.DataSet;
                Directory.SetCurrentDirectory(verzeichnis);
            }
        }
    }
}
