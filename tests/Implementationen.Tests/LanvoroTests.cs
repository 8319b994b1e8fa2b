using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.Verschluesselung;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// W1 Bestellstatus vom Lanvoro-Portal (Ersatz stubs/Lanvoro mit lanvoro.json: Benutzer
    /// 004711_anna / Sommer-2024, zwei ausstehende und eine offene Bestellung) und P1 Anlage der
    /// Lanvoro-Benutzer über den BenutzerService des Webkatalogs (stubs/WebKatalog).
    /// </summary>
    [Collection("Umgebung")]
    public class LanvoroTests : IClassFixture<LanvoroUmgebung>, IClassFixture<WebKatalogUmgebung>
    {
        private static readonly ServerParameter _Anna = new ServerParameter { Mandant = 1, UserId = "anna", Editor = 1 };

        private static void _LegeMandantUndBenutzerAn(params string[] benuWerte)
        {
            Umgebung.Leere("mans", "opti", "benu");
            Umgebung.Sql("INSERT INTO dbo.mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_mitg) VALUES (1, '4000000000017', 'K-4711', '4711')");
            Umgebung.Sql("INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5050, 'http://127.0.0.1:8735/dashboard'), (1, 5051, 'http://127.0.0.1:8735')");
            Umgebung.Sql("INSERT INTO dbo.benu (benu_userid, benu_recordtyp, benu_domainlogin, benu_web_passwort) VALUES " + string.Join(", ", benuWerte));
        }

        private static string _Verschluesselt(string passwort)
        {
            return "'" + new ElvoNexCryptoProvider().Encrypt(passwort) + "'";
        }

        [Fact]
        public void ErmittleBestellstatus_zaehlt_ausstehende_und_offene_Bestellungen_des_Portals()
        {
            _LegeMandantUndBenutzerAn("(1, 1, 'anna', " + _Verschluesselt("Sommer-2024") + ")");

            var ergebnis = new LanvoroImplementation().ErmittleBestellstatus(_Anna).Umsaetze.ToDictionary(u => u.Bezeichnung);

            Assert.Equal(2m, ergebnis["ausstehend"].Wert);
            Assert.Equal(1m, ergebnis["offen"].Wert);
            Assert.Equal("http://127.0.0.1:8735/dashboard", ergebnis["url"].Kurz);
            Assert.Matches("^[0-9a-f]{32}$", ergebnis["token"].Kurz);
        }

        /// <summary>
        /// Weist das Portal die Anmeldung ab, bleiben Zähler und Token leer; ein Web-Passwort, das
        /// sich nicht entschlüsseln lässt, gibt das Fehlerergebnis (leere Liste, Fehler).
        /// </summary>
        [Fact]
        public void ErmittleBestellstatus_mit_falschem_Passwort()
        {
            _LegeMandantUndBenutzerAn("(1, 1, 'anna', " + _Verschluesselt("Winter-2024") + ")");
            var abgewiesen = new LanvoroImplementation().ErmittleBestellstatus(_Anna).Umsaetze.ToDictionary(u => u.Bezeichnung);

            Umgebung.Sql("UPDATE dbo.benu SET benu_web_passwort = 'Sommer-2024'");
            var implementation = new LanvoroImplementation();
            var fehler = implementation.ErmittleBestellstatus(_Anna);

            Assert.Equal(0m, abgewiesen["ausstehend"].Wert);
            Assert.Equal(0m, abgewiesen["offen"].Wert);
            Assert.Equal(string.Empty, abgewiesen["token"].Kurz);
            Assert.Empty(fehler.Umsaetze);
            Assert.True(implementation.Fehler.HatFehler());
        }

        /// <summary>
        /// anna bekommt ein Web-Passwort und wird angelegt; FILIALE\berta weist der Katalog ab
        /// (Benutzername mit Backslash), sie bleibt ohne Passwort; carl hat schon eines.
        /// </summary>
        [Fact]
        public void LegeBenutzerAn_speichert_nur_die_vom_Katalog_angelegten_Benutzer()
        {
            _LegeMandantUndBenutzerAn("(1, 1, 'anna', NULL)", @"(2, 1, 'FILIALE\\berta', NULL)", "(3, 1, 'carl', 'alt')");
            var anlage = new LanvoroAnlageImplementation();

            var angelegt = anlage.LegeBenutzerAn(_Anna);

            Assert.False(angelegt);
            Assert.Equal(@"Benutzer: FILIALE\berta konnte nicht angelegt werden", anlage.Logeintrag);
            var passwort = (string)Umgebung.Sql("SELECT benu_web_passwort FROM dbo.benu WHERE benu_userid = 1");
            Assert.Matches("^[0-9a-f-]{36}$", new ElvoNexCryptoProvider().Decrypt(passwort));
            Assert.Equal(1L, System.Convert.ToInt64(Umgebung.Sql("SELECT COUNT(*) FROM dbo.benu WHERE benu_userid = 2 AND benu_web_passwort IS NULL")));
            Assert.Equal("alt", Umgebung.Sql("SELECT benu_web_passwort FROM dbo.benu WHERE benu_userid = 3"));
        }
    }
}
