using System;
using System.Collections.Generic;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T2 (ORDRSP): die Verarbeitung offener Bestätigungen mit ihrem Ergebnistext, und die
    /// Dispositionsbuchungen, auf denen sie ruht (laufende Nummern, Mengen, Termin- und
    /// Preisänderungen).
    /// </summary>
    [Collection("Umgebung")]
    public class OrdRspTests
    {
        private static readonly DateTime _Termin = new DateTime(2027, 3, 1);

        public OrdRspTests(Umgebung umgebung)
        {
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        [Fact]
        public void Verarbeite_setzt_eine_Bestaetigung_eines_unbekannten_Lieferanten_auf_5_und_zaehlt_sie_im_Ergebnistext()
        {
            Umgebung.Leere("opti", "lief", "lein", "ordk", "ordp", "bkop", "bpar", "bpag");
            Umgebung.Sql(@"
INSERT INTO ordk (ordk_mandant, ordk_key_ordk, ordk_auftragsnummer_haendler, ordk_auftragsnummer_lieferant, ordk_funktion, ordk_gln_lieferant, ordk_status)
VALUES (1, 1, '4711', 'AB-1', '29', '4099999999999', 0);
INSERT INTO ordp (ordp_mandant, ordp_key_ordp, ordp_key_ordk, ordp_ean, ordp_menge, ordp_status) VALUES (1, 1, 1, '4012345678901', 5, 0);");

            // Ohne Katalog (AuswahlArtikelImplementation kommt mit Issue 4b): ein unbekannter
            // Lieferant hält die Verarbeitung vor dem Artikelabruf an.
            var verarbeiter = new OrdRspDatenVerarbeiter(new OrdRspDatenVerwalter(), new ElvoNex.Datenzugriff.DbSessionFactory(),
                new PositionsErmittler(null, new OrdpPreiseAktualisierer(), new LieferantenRabattErmittlerFuerEdifact(), new ArtikeldatenSucher()),
                new AuftragsErmittler(), new BuchungsErsteller(), new DispoImplementation(), new OrderChangeProtokollierer(),
                new NosAktivAktualisierer(), new MeldungsTextErmittler(), new DruckVorgabenAusBuchungenAktualisierer(),
                new ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht.BplaAktualisierer(), new OptiImplementation(),
                new Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung.DispoPlusEkZuordnungErmittler());
            var fehler = verarbeiter.Verarbeite(Umgebung.Parameter);

            Assert.True(fehler.HatFehler());
            Assert.Equal("5", Convert.ToString(Umgebung.Sql("SELECT ordk_status FROM ordk WHERE ordk_key_ordk = 1")));
            Assert.Equal("0", Convert.ToString(Umgebung.Sql("SELECT COUNT(*) FROM bkop")));
            Assert.Contains("Ein Auftrag konnte nicht verarbeitet werden.", verarbeiter.ErmittleMeldungsText(Umgebung.Parameter));
        }

        [Fact]
        public void Buche_vergibt_laufende_Nummern_erhoeht_und_mindert_Mengen_und_aendert_Termin_und_Preise()
        {
            Umgebung.Leere("bpar", "bpag");
            var dispo = new DispoImplementation();
            var neu = _DispoPlus(0, 3);
            Assert.False(dispo.Buche(new List<IBuchung> { neu, _DispoPlus(0, 2) }).HatFehler());
            Assert.Equal(1, neu.LfdNr);
            Assert.False(dispo.Buche(new List<IBuchung> { _DispoPlus(1, 4) }).HatFehler());
            Assert.Equal("1:7,2:2", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT(bpag_lfd_nr, ':', CAST(bpag_menge AS SIGNED)) ORDER BY bpag_lfd_nr) FROM bpag")));

            Assert.False(dispo.Buche(new List<IBuchung>
            {
                new BuchungDispoMinus
                {
                    Parameter = Umgebung.Parameter, KeyFili = 3,
                    Positionen = { new BuchungDispoMinusPosition { Bestellnummer = 10, LaufendeNummer = 2, PosRef = 4, Menge = 2 } }
                },
                new BuchungDispoAenderung { Parameter = Umgebung.Parameter, Bestellnummer = 10, LfdNr = 1, Liefertermin = _Termin.AddDays(7) },
                new BuchungDispoAenderung
                {
                    Parameter = Umgebung.Parameter, Bestellnummer = 10, LfdNr = 1, KeyFili = 3, PosRef = 4,
                    Liefertermin = DatumsHelper.MinDateTime, EkLief = 11m, EkBrutto = 11m, EkNetto = 9.9m, VkSollBrutto = 29.95m
                }
            }).HatFehler());

            Assert.Equal("1", Convert.ToString(Umgebung.Sql("SELECT GROUP_CONCAT(bpar_lfd_nr) FROM bpar")));
            Assert.Equal("2027-03-08|2027-03-08|9.90|29.95", Convert.ToString(Umgebung.Sql(
                "SELECT CONCAT_WS('|', DATE(bpar_liefzeit), DATE(bpag_liefzeit), bpag_ek, bpag_vk_soll_brutto) FROM bpar JOIN bpag ON bpag_bestnr = bpar_bestnr AND bpag_lfd_nr = bpar_lfd_nr")));
            Assert.True(dispo.Buche(new List<IBuchung>
            {
                new BuchungDispoMinus
                {
                    Parameter = Umgebung.Parameter, KeyFili = 5,
                    Positionen = { new BuchungDispoMinusPosition { Bestellnummer = 10, LaufendeNummer = 1, PosRef = 4, Menge = 1 } }
                }
            }).HatFehler());
        }

        private static BuchungDispoPlus _DispoPlus(short lfdNr, int menge)
        {
            return new BuchungDispoPlus
            {
                Parameter = Umgebung.Parameter, Bestellnummer = 10, LfdNr = lfdNr, KeyAgru = 100, KeyAaus = 1, Liefertermin = _Termin,
                Positionen = { new BuchungDispoPlusPosition { KeyFili = 3, PosRef = 4, Menge = menge, EkNetto = 10m } }
            };
        }
    }
}
