/*
 * Tests the invoice import. InvoicVerarbeiter collects IV*.ASC attachments from the POP3 mailbox
 * and files from the GETINVOIC FTP server into Import/Edi/<number>/Invoic. VerzeichnisImportierer
 * reads them with InvoicLeser into invk and invp. InvoicDatenVerarbeiter then sets the supplier by
 * GLN and links each position to the dadp row with the same order number and EAN. The constructor
 * empties the shared tables; since xUnit creates a new instance per test, every test starts from
 * empty tables. Other tests check the matching rule alone, including positions matched on a later
 * run, and the exact error texts of the file reader.
 */
using System;
using System.IO;
using ElvoNex.FTP;
using ElvoNex.Implementationen.Edifact.Import;
using ElvoNex.Implementationen.Edifact.Import.Invoic;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T7: InvoicVerarbeiter holt die Rechnungsanhänge aus dem POP3-Postfach und die
    /// Rechnungsdateien des GETINVOIC-Servers, liest IV*.ASC in invk/invp ein, ermittelt den
    /// Lieferanten und ordnet die Positionen den Lieferavis-Positionen (dadp) zu; dann die
    /// Zuordnungsregel und die Fehler im Aufbau der Datei.
    /// </summary>
    [Collection("Umgebung")]
    public class InvoicTests
    {
        private readonly Umgebung _Umgebung;

        public InvoicTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
            Umgebung.Leere("opti", "edem", "mail", "lief", "invk", "invp", "dadp");
        }

        /// <summary>
        /// Der Aufbau des Programms (InvoicEdemVerarbeiter mit dem FTP-Client, den
        /// EdiFabrik.ErzeugeStatisch liefert).
        /// </summary>
        private static InvoicVerarbeiter _Verarbeiter()
        {
            // Builds the same chain of objects that the task uses, with the real FTP client and
            // file operations.
            return new InvoicVerarbeiter(new VerzeichnisImportierer(),
                new InvoicEdemVerarbeiter(new EdifactPathProvider(), new EdemImplementation(),
                    new InvoicFtpClient(new InvoicFtpUploadServerKonfiguration(), new DateiBasisOperationen()), new VerzeichnisBasisOperationen()),
                new InvoicDatenVerarbeiter(), new EdifactPathProvider(), new MailVerarbeiter());
        }

        private static string _Zuordnungen()
        {
            // One entry per position in key order: invoice number, supplier key, EAN, order
            // number, dadp key and status. A missing supplier or dadp shows as -.
            return Convert.ToString(Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT_WS('|', invk_rechnungsnummer, IFNULL(invk_key_lief, '-'), invp_ean, " +
                "invp_auftragsnummer_kunde, IFNULL(invp_key_dadp, '-'), invp_status) ORDER BY invp_key_invp SEPARATOR ';') FROM invp JOIN invk ON invk_key_invk = invp_key_invk"));
        }

        [Fact]
        public void Task_holt_Mail_und_FTP_Dateien_speichert_die_Rechnungen_und_ordnet_sie_zu()
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            MailAbrufTests._LeerePostfach();
            // The mail lands in the maildir new folder of the local POP3 server. The PDF
            // attachment must be dropped by the IV filter and .ASC extension set in mail 3.
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("EDI_POP3_POSTFACH"), "new", "1.test"),
                MailAbrufTests._Mail(("IV0001.ASC", "K;R-1;20240201;4012345000009;B-1\nP;4012345678901;2;24.50\n"), ("Lieferschein.pdf", "Kopie")));
            var ftp = Path.Combine(_Umgebung.FtpVerzeichnis, "inv");
            Directory.CreateDirectory(ftp);
            // Two invoices in one file, separated by a blank line. R-3 has an unknown GLN, and its
            // position gives its own order number B-9 in a fifth field.
            File.WriteAllText(Path.Combine(ftp, "IV0002.ASC"), "K;R-2;20240202;4012345000009;B-2\nP;4012345678918;1;9.90\n\nK;R-3;20240203;4099999000009;B-1\nP;4012345678901;1;24.50;B-9\n");
            // Mail account 3 and edem 7 decide the folders 0003 and 0007. mail_loeschen 1 empties
            // the mailbox. Supplier 40 owns GLN 4012345000009, and dadp 11 and 12 match the
            // positions of R-1 and R-2.
            Umgebung.Sql($@"
INSERT INTO opti VALUES (1, 5002, '{transfer}');
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
VALUES (1, 7, 'GETINVOIC', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'inv');
INSERT INTO mail (mail_mandant, mail_mail, mail_server, mail_login, mail_password, mail_ssl, mail_loeschen, mail_dateiextension, mail_dateifilter)
VALUES (1, 3, '127.0.0.1', 'edi', 'geheim', 0, 1, '.ASC', 'IV');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer) VALUES (1, 40, '4012345000009');
INSERT INTO dadp (dadp_mandant, dadp_key_dadp, dadp_key_dadk, dadp_ean, dadp_auftragsnummer_kunde) VALUES (1, 11, 1, '4012345678901', 'B-1'), (1, 12, 1, '4012345678918', 'B-2');");

            var ergebnis = _Verarbeiter().VerarbeiteEdiDaten(Umgebung.Parameter);

            // Two files with three invoices in total. The message ends in CRLF.
            Assert.Equal("2 EDI-Datei(en) mit 3 Nachricht(en) eingelesen.\r\n", ergebnis);
            var edi = Path.Combine(transfer, "Import", "Edi");
            Assert.True(File.Exists(Path.Combine(edi, "0003", "Invoic", "Old", "IV0001.ASC")));
            Assert.False(File.Exists(Path.Combine(edi, "0003", "Invoic", "Lieferschein.pdf")));
            Assert.True(File.Exists(Path.Combine(edi, "0007", "Invoic", "Old", "IV0002.ASC")));
            Assert.Empty(Directory.GetFiles(ftp));
            Assert.Empty(Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("EDI_POP3_POSTFACH"), "new")));
            // R-1 and R-2 get supplier 40 and dadp 11 and 12 with status 1. R-3 keeps no supplier,
            // and its position order number B-9 overrides the header's B-1, so it matches nothing
            // and keeps status 0.
            Assert.Equal("R-1|40|4012345678901|B-1|11|1;R-2|40|4012345678918|B-2|12|1;R-3|-|4012345678901|B-9|-|0", _Zuordnungen());
        }

        /// <summary>
        /// Zugeordnet wird nur, wo Bestellnummer und EAN beide passen; eine offene Position wird
        /// zugeordnet, sobald ihre Lieferavis da ist.
        /// </summary>
        [Fact]
        public void Zuordnung_braucht_Bestellnummer_und_EAN_und_holt_offene_Positionen_spaeter_nach()
        {
            // Position 1 matches dadp 21 on both values. Position 2 has an EAN no dadp has.
            // Position 3 finds B-2 nowhere, while dadp 22 has the wrong order number and dadp 23
            // the wrong EAN.
            Umgebung.Sql(@"
INSERT INTO invk (invk_mandant, invk_key_invk, invk_rechnungsnummer, invk_status) VALUES (1, 1, 'R-1', 0);
INSERT INTO invp (invp_mandant, invp_key_invp, invp_key_invk, invp_ean, invp_auftragsnummer_kunde) VALUES
  (1, 1, 1, '4000000000001', 'B-1'), (1, 2, 1, '4000000000002', 'B-1'), (1, 3, 1, '4000000000001', 'B-2');
INSERT INTO dadp (dadp_mandant, dadp_key_dadp, dadp_key_dadk, dadp_ean, dadp_auftragsnummer_kunde) VALUES
  (1, 21, 1, '4000000000001', 'B-1'), (1, 22, 1, '4000000000001', 'B-3'), (1, 23, 1, '4000000000003', 'B-1');");
            var verarbeiter = new InvoicDatenVerarbeiter();

            Assert.False(verarbeiter.Verarbeite(Umgebung.Parameter).HatFehler());
            Assert.Equal("R-1|-|4000000000001|B-1|21|1;R-1|-|4000000000002|B-1|-|0;R-1|-|4000000000001|B-2|-|0", _Zuordnungen());

            // Dadp 24 now fits position 3. The second run links it and leaves the already linked
            // position 1 on 21.
            Umgebung.Sql("INSERT INTO dadp (dadp_mandant, dadp_key_dadp, dadp_key_dadk, dadp_ean, dadp_auftragsnummer_kunde) VALUES (1, 24, 2, '4000000000001', 'B-2')");
            Assert.False(verarbeiter.Verarbeite(Umgebung.Parameter).HatFehler());
            Assert.Equal("R-1|-|4000000000001|B-1|21|1;R-1|-|4000000000002|B-1|-|0;R-1|-|4000000000001|B-2|24|1", _Zuordnungen());
        }

        /// <summary>
        /// Lines count from 1 and the texts are compared exactly. Numbers need a decimal point,
        /// dates must be yyyyMMdd, a header needs five fields, and a file with only a line break
        /// holds no invoice.
        /// </summary>
        [Theory]
        [InlineData("P;4000000000001;1;2.00\n", "Zeile 1: Position vor dem ersten Kopfsatz.")]
        [InlineData("K;R-1;20240201;4012345000009;B-1\nX;1\n", "Zeile 2: unbekannte Satzart 'X'.")]
        [InlineData("K;R-1;20240201;4012345000009\n", "Zeile 1: 4 Felder statt 5.")]
        [InlineData("K;R-1;20240201;4012345000009;B-1\nP;4000000000001;1,5;2.00\n", "Zeile 2: '1,5' ist keine Zahl.")]
        [InlineData("K;R-1;01.02.2024;4012345000009;B-1\n", "Zeile 1: '01.02.2024' ist kein Datum (JJJJMMTT).")]
        [InlineData("\r\n", "die Datei enthält keine Rechnung.")]
        public void Fehler_im_Aufbau_der_Datei_nennen_die_Zeile(string inhalt, string meldung)
        {
            Assert.Equal(meldung, Assert.Throws<InvalidDataException>(() => new InvoicLeser().Lies(inhalt)).Message);
        }
    }
}
