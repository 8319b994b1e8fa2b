/*
 * Tests the EDIFACT path from the FTP server into the database. EdemVerarbeiter fetches the files
 * for each task into Import/Edi/<edem number>/OrdRsp or DesAdv and removes them from the server.
 * VerzeichnisImportierer parses the files that match a pattern into ordk/ordp or dadk/dadp. It
 * moves each successful file into Old, leaves a failing file in place, and reports the error per
 * file without stopping. The remaining tests check EdifactLeser on its own: UNA service
 * characters, several messages in one interchange, and the wording of its errors.
 */
using System;
using System.IO;
using System.Linq;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job W4 mit dem Einlesen: EdemVerarbeiter holt die EDI-Dateien des DCC-Servers in
    /// Import\Edi\&lt;edem&gt;\OrdRsp bzw. DesAdv, der VerzeichnisImportierer macht daraus
    /// ordk/ordp und dadk/dadp; danach die Regeln des EDIFACT-Lesers.
    /// </summary>
    [Collection("Umgebung")]
    public class EdifactImportTests
    {
        /// <summary>
        /// The sender element of this UNB header, 4012345000009, is what ordk_gln_lieferant
        /// receives in the asserts below.
        /// </summary>
        private const string _Unb = "UNB+UNOC:3+4012345000009:14+4399901000007:14+240115:0930+1'";

        private readonly Umgebung _Umgebung;

        public EdifactImportTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
            // BasisFabrik is a static factory, so this assignment holds for all code that runs
            // after it in the process.
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        [Fact]
        public void Download_und_Import_legen_Nachrichten_an_und_lassen_die_fehlerhafte_Datei_liegen()
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            var ftp = Path.Combine(_Umgebung.FtpVerzeichnis, "dcc");
            Directory.CreateDirectory(ftp);
            // Two messages in one file. The second has no RFF, CUX or PRI, so its order number,
            // price and currency stay empty.
            File.WriteAllText(Path.Combine(ftp, "A_ORDRSP_1.EDI"), _Unb +
                "UNH+1+ORDRSP:D:96A:UN'BGM+231+AB-1+29'RFF+ON:B-1'CUX+2:EUR:9'LIN+1++4012345678901:EN'QTY+113:12'PRI+AAA:24.5'UNT+8+1'" +
                "UNH+2+ORDRSP:D:96A:UN'BGM+231+AB-2+4'LIN+1++4012345678918:EN'QTY+113:3'UNT+5+2'UNZ+2+1'");
            // Q1 is not a valid segment tag. Counting UNB as segment 1, it is segment 4, which is
            // the number the error text reports.
            File.WriteAllText(Path.Combine(ftp, "A_ORDRSP_2.EDI"), _Unb + "UNH+1+ORDRSP:D:96A:UN'BGM+231+AB-3+29'Q1+113:4'UNT+4+1'UNZ+1+1'");
            // DTM qualifier 17 with format 102 carries 20240122, which arrives as dadk_lieferdatum
            // 2024-01-22.
            File.WriteAllText(Path.Combine(ftp, "A_DESADV_1.EDI"), _Unb +
                "UNH+1+DESADV:D:96A:UN'BGM+351+LS-1+9'DTM+17:20240122:102'RFF+ON:B-1'LIN+1++4012345678901:EN'QTY+12:12'UNT+7+1'UNZ+1+1'");
            Umgebung.Leere("opti", "edem", "ordk", "ordp", "dadk", "dadp");
            // Option 5002 points to the fresh transfer directory. Edem 7 with format DCC reads
            // from the FTP subdirectory dcc.
            Umgebung.Sql($@"
INSERT INTO opti VALUES (1, 5002, '{transfer}');
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
VALUES (1, 7, 'DCC', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'dcc');");

            var edemVerarbeiter = new EdemVerarbeiter();
            // Each task fetches only its own message type: two ORDRSP files in the first call, one
            // DESADV file in the second. Afterwards the FTP directory is empty.
            Assert.False(edemVerarbeiter.RufeDateienVonFtpServerAb(Umgebung.Parameter, Tasks.GetOrdrsp).HatFehler());
            Assert.False(edemVerarbeiter.RufeDateienVonFtpServerAb(Umgebung.Parameter, Tasks.GetDesadv).HatFehler());
            // Edem number 7 appears as the zero-padded folder 0007.
            var edem = Path.Combine(transfer, "Import", "Edi", "0007");
            Assert.Equal(2, Directory.GetFiles(Path.Combine(edem, "OrdRsp"), "*.EDI").Length);
            Assert.Single(Directory.GetFiles(Path.Combine(edem, "DesAdv"), "*.EDI"));
            Assert.Empty(Directory.GetFiles(ftp));

            var pfade = new EdifactPathProvider();
            var importierer = new VerzeichnisImportierer { TransferPfad = pfade.ErmittleTransferPfad(Umgebung.Parameter), Ordner = pfade.ErmittleUnterordnerFuerOrdRsp() };
            // The error object collects per-file failures. A bad file does not stop the import of
            // the others.
            var fehler = importierer.Importiere(Umgebung.Parameter, "*ORDRSP_*.EDI", Tasks.OrderRespVerarbeitung);
            Assert.Contains("A_ORDRSP_2.EDI: Segment 4", fehler.ToString());
            // Only the successful file is counted: one file with two messages.
            Assert.Contains("1 EDI-Datei(en) mit 2 Nachricht(en)", importierer.ErmittleMeldungsText());
            Assert.True(File.Exists(Path.Combine(edem, "OrdRsp", "A_ORDRSP_2.EDI")));
            Assert.True(File.Exists(Path.Combine(edem, "OrdRsp", "Old", "A_ORDRSP_1.EDI")));
            // The same importer is reused, and only Ordner changes for the DESADV run.
            importierer.Ordner = pfade.ErmittleUnterordnerFuerDesAdv();
            Assert.False(importierer.Importiere(Umgebung.Parameter, "*DESADV_*.EDI", Tasks.IposAvisImport).HatFehler());

            // One ordk row per message, with BGM document number and function code, RFF+ON order
            // number (empty when missing) and the UNB sender as GLN.
            Assert.Equal("AB-1|29|B-1|4012345000009;AB-2|4||4012345000009", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', ordk_auftragsnummer_lieferant, ordk_funktion, IFNULL(ordk_auftragsnummer_haendler, ''), ordk_gln_lieferant) ORDER BY ordk_key_ordk SEPARATOR ';') FROM ordk"));
            // The price 24.5 is stored with four decimals. CONCAT_WS skips NULLs, so the second
            // position, which has no price, yields a shorter entry.
            Assert.Equal("AB-1|4012345678901|12|24.5000|EUR;AB-2|4012345678918|3", Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', ordk_auftragsnummer_lieferant, ordp_ean, ordp_menge, ordp_ek_netto, ordp_ek_waer) ORDER BY ordp_key_ordp SEPARATOR ';') FROM ordp JOIN ordk ON ordk_key_ordk = ordp_key_ordk"));
            Assert.Equal("LS-1|2024-01-22|4012345678901|12.000|B-1", Umgebung.Sql(
                "SELECT CONCAT_WS('|', dadk_lieferscheinnummer, DATE(dadk_lieferdatum), dadp_ean, dadp_menge, dadp_auftragsnummer_kunde) FROM dadk JOIN dadp ON dadp_key_dadk = dadk_key_dadk"));
        }

        [Fact]
        public void Leser_beachtet_UNA_Freigabezeichen_und_mehrere_Nachrichten()
        {
            // This UNA sets | as component separator, * as element separator, # as release
            // character and ! as segment terminator. The newlines after each terminator must be
            // ignored.
            var nachrichten = new EdifactLeser().Lies("UNA|*.# !\nUNB*UNOC|3*111*222*240101|1200*9!\n" +
                "UNH*1*ORDRSP|D!\nPIA*5*A#*B|SA!\nFTX*#!###|!\nUNT*4*1!\nUNH*2*DESADV!\nUNT*2*2!\nUNZ*2*9!\n");

            // The type is the first component of the UNH message identifier.
            Assert.Equal(new[] { "ORDRSP", "DESADV" }, nachrichten.Select(n => n.Typ));
            // Every message carries the interchange sender from UNB, including the second one.
            Assert.Equal("111", nachrichten[1].AbsenderGln);
            // #* releases the star, so element 1 component 0 is A*B rather than being split.
            Assert.Equal("A*B", nachrichten[0].Segmente[0].Wert(1, 0));
            // #!###| unescapes to !#| because every # makes the following character literal.
            Assert.Equal("!#|", nachrichten[0].Segmente[1].Wert(0));
        }

        /// <summary>
        /// Without UNA the default service characters apply. In the last case ? releases the
        /// closing apostrophe, so the interchange never ends. UNT counts include UNH and UNT, so
        /// the first case has 3 segments.
        /// </summary>
        [Theory]
        [InlineData("UNH+1+ORDRSP'BGM+231+1'UNT+2+1'UNZ+1+1'", "UNT der Nachricht 1 nennt 2 Segmente, es sind 3")]
        [InlineData("UNH+1+ORDRSP'bgm+231+1'UNT+3+1'UNZ+1+1'", "Segment 3: ungültiges Segmentkennzeichen 'bgm'")]
        [InlineData("UNH+1+ORDRSP'BGM+231+1'UNT+3+1'UNZ+2+1'", "UNZ nennt 2 Nachrichten, es sind 1")]
        [InlineData("UNH+1+ORDRSP'BGM+231+1'UNT+3+1'UNZ+1+1?'", "nicht abgeschlossen")]
        public void Leser_meldet_das_fehlerhafte_Segment(string rest, string meldung)
        {
            // Every structural error surfaces as InvalidDataException. Only part of the message is
            // compared.
            var ausnahme = Assert.Throws<InvalidDataException>(() => new EdifactLeser().Lies(_Unb + rest));
            Assert.Contains(meldung, ausnahme.Message);
        }
    }
}
