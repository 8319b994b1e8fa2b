using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI;
using Implementationen.EDI.WebKatalog;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Der Webkatalog (Ersatz stubs/WebKatalog mit katalog.json): P4 Lieferantensuche über
    /// WsLieferantenLader und die Artikelsuche über WebArtikelProxy. Die Kundendaten des Mandanten
    /// gehen verschlüsselt hinaus; der Katalog kennt den Kunden 4000000000017 / K-4711.
    /// </summary>
    [Collection("Umgebung")]
    public class WebKatalogTests : IClassFixture<WebKatalogUmgebung>
    {
        private const string _AlpinaSchuh = "4011111000005";
        private const string _AlpinaSport = "4022222000002";

        private static void _LegeMandantUndLieferantenAn(string vertriebskundennr)
        {
            Umgebung.Leere("mans", "lief");
            Umgebung.Sql($"INSERT INTO dbo.mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr) VALUES (1, '4000000000017', '{vertriebskundennr}')");
            Umgebung.Sql($"INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz, lief_lief) VALUES (1, 1, '{_AlpinaSchuh}', 'ALPSCHUH', '100'), (1, 2, '{_AlpinaSport}', 'ALPSPORT', '200'), (1, 3, '4099999000001', 'ANDERER', '300')");
        }

        [Fact]
        public void WsLieferantenLader_findet_die_Lieferanten_des_Katalogs_und_ergaenzt_sie_aus_lief()
        {
            _LegeMandantUndLieferantenAn("K-4711");
            var lader = new WsLieferantenLader();

            var treffer = lader.SucheLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "alpina" });
            var keiner = lader.SucheLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "Zugspitz" });

            Assert.Equal(new[] { "Alpina Schuh GmbH", "Alpina Sport AG" }, treffer.Select(l => l.Name));
            Assert.Equal(new[] { _AlpinaSchuh, _AlpinaSport }, treffer.Select(l => l.Gln));
            Assert.Equal(new[] { "ALPSCHUH", "ALPSPORT" }, treffer.Select(l => l.LiefKurz));
            Assert.Equal(new[] { "100", "200" }, treffer.Select(l => l.LiefLief));
            Assert.Empty(keiner);
        }

        [Fact]
        public void WsLieferantenLader_gibt_eine_leere_Liste_wenn_der_Katalog_den_Kunden_abweist()
        {
            _LegeMandantUndLieferantenAn("K-0000");

            var treffer = new WsLieferantenLader().HoleLieferanten(Umgebung.Parameter, new LieferantenSuchParameter { Name = "Alpina" });

            Assert.Empty(treffer);
        }

        [Fact]
        public void WebArtikelProxy_sucht_die_Katalogartikel_nach_den_Suchangaben()
        {
            var lieferant = new WsArtikelListenSuchParameter { KundenGln = "4000000000017", KundenNr = "K-4711", LiefHerstGln = _AlpinaSchuh };
            var keiner = new WsArtikelListenSuchParameter { KundenGln = "4000000000017", KundenNr = "K-4711", LiefHerstGln = _AlpinaSchuh, Warengruppe = "999" };

            var artikel = new WebArtikelProxy().GetArtikelAuswahlNachFilterUndSortierung(lieferant, "Modell DESC");
            var leer = new WebArtikelProxy().GetArtikelAuswahlNachFilterUndSortierung(keiner, string.Empty);

            Assert.Equal(new[] { 1001, 1002 }, artikel.Select(a => a.ArtikelKey));
            Assert.Equal(new[] { "4011111100011", "4011111200018" }, artikel.Select(a => a.Ean));
            Assert.Equal(new[] { "Alpina Schuh GmbH", "Alpina Sport AG" }, artikel.Select(a => a.HerstellerKurzBez));
            Assert.Empty(leer);
        }

        [Fact]
        public void AuswahlArtikelImplementation_sucht_im_Katalog_und_ergaenzt_die_Kurzbezeichnungen()
        {
            _LegeMandantUndLieferantenAn("K-4711");
            Umgebung.Leere("opti");
            Umgebung.Sql("INSERT INTO dbo.opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog')");
            var dienst = new AuswahlArtikelImplementation();

            var zwei = dienst.GetArtikelAuswahlNachFilterUndSortierung(Umgebung.Parameter, new ArtikelListenSuchParameter { LiefHerstGln = _AlpinaSchuh }, string.Empty);
            var keiner = dienst.GetArtikelAuswahlNachFilterUndSortierung(Umgebung.Parameter, new ArtikelListenSuchParameter { LiefHerstGln = _AlpinaSchuh, Warengruppe = "999" }, string.Empty);

            Assert.Equal(new[] { 1001, 1002 }, zwei.Inhalt.Select(a => a.ArtikelKey));
            Assert.Equal(new[] { "ALPSCHUH", "ALPSCHUH" }, zwei.Inhalt.Select(a => a.LieferantenKurzBez));
            Assert.Empty(keiner.Inhalt);
        }
    }
}
