/*
 * Tests the job that pulls changed assortment codes from the catalog stub and writes them into
 * attr. The constructor seeds three codes, four articles all on code 3 with no editor, and EANs
 * linking catalog entries to those articles. _Aktualisierer wires the lister, the article updater,
 * the mapper and the stored-procedure runner together, and _Laeuft runs that chain through the
 * task executor. _Kennzeichen renders attr as one string, so each test checks the whole table at
 * once.
 */
using System;
using System.Linq;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.SortimentkennzeichenAktualisieren;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T10 (mit W7): die seit dem letzten Lauf geänderten Sortimentskennzeichen des Webkatalogs
    /// (katalog.json: 1001 NOS1 am 2024-03-01 mit zwei EANs, 1002 SAI2 am 2024-04-15, 2001 NOS1 am
    /// 2023-10-01) kommen über eine temporäre Tabelle und dbo.Sp_update_attr_stkz nach attr.
    /// </summary>
    [Collection("Umgebung")]
    public class SortimentkennzeichenTests : IClassFixture<WebKatalogUmgebung>
    {
        /// <summary>
        /// Lies after the catalog change for 2001 but before those for 1001 and 1002.
        /// </summary>
        private static readonly DateTime _LetzterLauf = new DateTime(2024, 1, 1);

        /// <summary>
        /// xUnit builds a new instance per test, so every test starts from these same rows.
        /// </summary>
        public SortimentkennzeichenTests()
        {
            Umgebung.Leere("stkz", "attr", "aean");
            Umgebung.Sql("INSERT INTO stkz (stkz_mandant, stkz_key_stkz, stkz_stkz) VALUES (1, 1, 'NOS1'), (1, 2, 'SAI2'), (1, 3, 'ALT')");
            // Article 3000 has no catalog entry and must stay untouched.
            Umgebung.Sql("INSERT INTO attr (attr_mandant, attr_key_agru, attr_key_aaus, attr_key_stkz) VALUES (1, 1001, 1, 3), (1, 1002, 1, 3), (1, 2001, 1, 3), (1, 3000, 1, 3)");
            Umgebung.Sql(@"INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) VALUES
                (1, '4011111100011', 1001, 1, 1), (1, '4011111100028', 1001, 1, 2), (1, '4011111200018', 1002, 1, 1),
                (1, '4033333700015', 2001, 1, 1), (1, '4099999000003', 3000, 1, 1)");
        }

        /// <summary>
        /// Der Aufbau des Programms, mit dem Mapper, den EdiFabrik.ErzeugeStatisch liefert.
        /// </summary>
        private static SortimentkennzeichenAktualisierer _Aktualisierer()
        {
            return new SortimentkennzeichenAktualisierer(new SortimentskennzeichenListeErmittler(),
                new ArtikelSortimentkennzeichenAktualisierer(
                    new AttrStkzAktualisiererImplementation(new AttrStkzAktualisiererMapper(), new SpAusfuehrerSortimentskennzeichenAktualisierer())));
        }

        private static bool _Laeuft(DateTime letzterLauf)
        {
            var ausfuehrer = new SortimentkennzeichenTaskAusfuehrer(_Aktualisierer());
            // The task row carries only the last run time; ExportErfolgreich tells whether the
            // update went through.
            ausfuehrer.FuehreAus(new Task { task_letzteausfuehrung = letzterLauf }, Umgebung.Parameter);
            return ausfuehrer.ExportErfolgreich;
        }

        private static string _Kennzeichen()
        {
            // NULL editors show as '-', so an untouched row reads agru:3:-.
            return (string)Umgebung.Sql("SELECT GROUP_CONCAT(CONCAT(attr_key_agru, ':', attr_key_stkz, ':', IFNULL(attr_editor, '-')) ORDER BY attr_key_agru) FROM attr");
        }

        [Fact]
        public void Task_setzt_die_Kennzeichen_der_seit_dem_letzten_Lauf_geaenderten_Artikel()
        {
            Assert.True(_Laeuft(_LetzterLauf));

            // 1001 and 1002 get codes 1 and 2 with editor 1. 2001 changed before the last run and
            // 3000 is not in the catalog, so both keep code 3.
            Assert.Equal("1001:1:1,1002:2:1,2001:3:-,3000:3:-", _Kennzeichen());
        }

        [Fact]
        public void Eine_unbekannte_EAN_wird_gemeldet_und_aendert_nichts()
        {
            // Without this EAN, the catalog entry for 1002 matches no article.
            Umgebung.Sql("DELETE FROM aean WHERE aean_ean13 = '4011111200018'");

            var fehler = _Aktualisierer().AktualisiereSontimentkennzeichen(Umgebung.Parameter, _LetzterLauf);

            Assert.Equal(new[] { "Die EAN 4011111200018 ist nicht vorhanden." }, fehler.Fehlermeldungen.Select(f => f.Fehlermeldung));
            Assert.False(_Laeuft(_LetzterLauf));
            // Even 1001, whose EANs exist, keeps code 3: a single unknown EAN stops the whole
            // update.
            Assert.Equal("1001:3:-,1002:3:-,2001:3:-,3000:3:-", _Kennzeichen());
        }

        [Fact]
        public void Eine_leere_Liste_des_Katalogs_wird_als_Fehler_gemeldet()
        {
            // A last run after every catalog change leaves nothing to fetch.
            var fehler = _Aktualisierer().AktualisiereSontimentkennzeichen(Umgebung.Parameter, new DateTime(2025, 1, 1));

            Assert.Equal(new[] { "Es wurden keine Artikel gefunden." }, fehler.Fehlermeldungen.Select(f => f.Fehlermeldung));
            Assert.False(_Laeuft(new DateTime(2025, 1, 1)));
            Assert.Equal("1001:3:-,1002:3:-,2001:3:-,3000:3:-", _Kennzeichen());
        }
    }
}
