/*
 * Runs the ORDRSP and DESADV tasks as a separate process, mono Server.exe task NAME, against the
 * local FTP server. Each case registers two edem entries in their own FTP directories. Edem 7 uses
 * the task's format and edem 8 uses a different format. The asserts check that only the edem 7
 * file was fetched, imported and moved to Old with the expected status, and that the edem 8 file
 * is still on the server. The DESADV cases reuse the order and message helpers from DesAdvTests.
 */
using System;
using System.Diagnostics;
using System.IO;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Jobs T3, T5, T6: die Tasks FUNORDRSP/BTEORDRSP und FUNDESADV/BTEDESADV, gestartet wie das
    /// Programm sie startet (Server.exe task NAME), holen die Dateien nur von den FTP-Servern
    /// ihres edem-Formats und verarbeiten sie bis zum Status in ordk bzw. dadk.
    /// </summary>
    [Collection("Umgebung")]
    public class FunBteTests
    {
        /// <summary>
        /// Since lief is emptied, this sender GLN belongs to no known supplier.
        /// </summary>
        private const string _Unb = "UNB+UNOC:3+4099999999999:14+4399901000007:14+240115:0930+1'";

        private readonly Umgebung _Umgebung;

        public FunBteTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
        }

        [Theory]
        [InlineData("FUNORDRSP", "FUN", "BTE")]
        [InlineData("BTEORDRSP", "BTE", "FUN")]
        public void OrdRsp_Task_setzt_die_Bestaetigung_eines_unbekannten_Lieferanten_auf_5(string task, string format, string fremdesFormat)
        {
            var transfer = Umgebung.NeuesVerzeichnis();
            Umgebung.Leere("opti", "edem", "lief", "lein", "ordk", "ordp", "bkop", "bpar", "bpag");
            Umgebung.Sql($"INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5002, '{transfer}');");
            // Edem 8 has the foreign format, so its file must not be touched.
            var fremd = _Server(8, fremdesFormat, "A_ORDRSP_2.EDI", _Unb + "UNH+1+ORDRSP:D:96A:UN'BGM+231+AB-2+29'RFF+ON:B-2'UNT+4+1'UNZ+1+1'");
            _Server(7, format, "A_ORDRSP_1.EDI", _Unb +
                "UNH+1+ORDRSP:D:96A:UN'BGM+231+AB-1+29'RFF+ON:B-1'LIN+1++4012345678901:EN'QTY+113:5'UNT+6+1'UNZ+1+1'");

            _FuehreAus(task);

            // Only AB-1 from edem 7 is in ordk. An unknown supplier leads to status 5.
            Assert.Equal("AB-1:5", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT(ordk_auftragsnummer_lieferant, ':', ordk_status)) FROM ordk")));
            Assert.True(File.Exists(Path.Combine(transfer, "Import", "Edi", "0007", "OrdRsp", "Old", "A_ORDRSP_1.EDI")));
            Assert.True(File.Exists(fremd));
        }

        [Theory]
        [InlineData("FUNDESADV", "FUN", "DCC")]
        [InlineData("BTEDESADV", "BTE", "FUN")]
        public void DesAdv_Task_gleicht_das_Lieferavis_mit_dem_Auftrag_ab(string task, string format, string fremdesFormat)
        {
            // The helper seeds the matching order and returns the transfer directory used in the
            // asserts.
            var transfer = DesAdvTests._Auftrag();
            // The delivery date in the message is today's date as given by DatumsBereitsteller.
            var heute = DatumsBereitsteller.Jetzt().ToString("yyyyMMdd");
            var fremd = _Server(8, fremdesFormat, "A_DESADV_2.EDI", "UNB+UNOC:3+4012345000009:14+4399901000007:14+240115:0930+1'" +
                DesAdvTests._Nachricht(2, heute, "4012345678901", 12) + "UNZ+1+1'");
            _Server(7, format, "A_DESADV_1.EDI", "UNB+UNOC:3+4012345000009:14+4399901000007:14+240115:0930+1'" +
                DesAdvTests._Nachricht(1, heute, "4012345678901", 12) + "UNZ+1+1'");

            _FuehreAus(task);

            // Header and position both end with status 9 after the match against the order.
            Assert.Equal("LS-1:9:9", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', dadk_lieferscheinnummer, dadk_status, dadp_status)) FROM dadk JOIN dadp ON dadp_key_dadk = dadk_key_dadk")));
            Assert.True(File.Exists(Path.Combine(transfer, "Import", "Edi", "0007", "DesAdv", "Old", "A_DESADV_1.EDI")));
            Assert.True(File.Exists(fremd));
        }

        /// <summary>
        /// Ein edem-Eintrag mit einem neuen Verzeichnis auf dem FTP-Server, darin die Datei; gibt
        /// ihren Pfad zurück.
        /// </summary>
        private string _Server(int edem, string format, string datei, string inhalt)
        {
            // The lowercase format plus a GUID gives every call its own FTP directory, so files
            // from other tests or the second entry never mix.
            var name = format.ToLowerInvariant() + Guid.NewGuid().ToString("N");
            var verzeichnis = Path.Combine(_Umgebung.FtpVerzeichnis, name);
            Directory.CreateDirectory(verzeichnis);
            File.WriteAllText(Path.Combine(verzeichnis, datei), inhalt);
            Umgebung.Sql($@"
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
VALUES (1, {edem}, '{format}', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', '{name}');");
            return Path.Combine(verzeichnis, datei);
        }

        private static void _FuehreAus(string task)
        {
            var testVerzeichnis = Path.GetDirectoryName(new Uri(typeof(FunBteTests).Assembly.CodeBase).LocalPath);
            // Five levels up from the test output is where the Server build is expected.
            var programmVerzeichnis = Path.GetFullPath(Path.Combine(testVerzeichnis, "..", "..", "..", "..", "..", "Server", "bin", "Debug", "net48"));
            var start = new ProcessStartInfo("mono", "Server.exe task " + task)
            {
                WorkingDirectory = programmVerzeichnis,
                UseShellExecute = false
            };
            // MONO_IOMAP=all lets mono resolve paths case-insensitively and with backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var server = Process.Start(start))
            {
                // The task gets two minutes and must end with exit code 0.
                Assert.True(server.WaitForExit(120000));
                Assert.Equal(0, server.ExitCode);
            }
        }
    }
}
