/*
 * Tests the ORDRSP processing job and the dispo bookings it relies on. Each test empties only the
 * tables it touches with Umgebung.Leere, seeds rows by SQL, and then runs either the full
 * OrdRspDatenVerarbeiter built by _Verarbeiter or a single helper class. It reads the results back
 * as strings joined with GROUP_CONCAT or CONCAT_WS, so one assertion can check several rows. The
 * class sits in the "Umgebung" xUnit collection, so it does not run in parallel with other classes
 * in that collection, and the WebKatalogUmgebung fixture serves the catalog that option 5055
 * points to.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;
using Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T2 (ORDRSP): die Verarbeitung offener Bestätigungen mit ihrem Ergebnistext, und die
    /// Dispositionsbuchungen, auf denen sie ruht (laufende Nummern, Mengen, Termin- und
    /// Preisänderungen, Preissperren). Artikel und Konditionen kommen aus dem Ersatzkatalog.
    /// </summary>
    [Collection("Umgebung")]
    public class OrdRspTests : IClassFixture<WebKatalogUmgebung>
    {
        /// <summary>
        /// The delivery date used for dispo bookings; the Buche test expects the stored date to end
        /// on 2027-03-08 from its UPDATE, not on this value.
        /// </summary>
        private static readonly DateTime _Termin = new DateTime(2027, 3, 1);

        public OrdRspTests(Umgebung umgebung)
        {
            // The factory is static, so this assignment stays in effect for every later test in
            // the process, not only for this class.
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        /// <summary>
        /// The order row carries a supplier GLN that no lief row matches, since lief is emptied
        /// first; the test expects status 5, no order header and a failure count in the message
        /// text.
        /// </summary>
        [Fact]
        public void Verarbeite_setzt_eine_Bestaetigung_eines_unbekannten_Lieferanten_auf_5_und_zaehlt_sie_im_Ergebnistext()
        {
            Umgebung.Leere("opti", "lief", "lein", "ordk", "ordp", "bkop", "bpar", "bpag");
            Umgebung.Sql(@"
INSERT INTO ordk (ordk_mandant, ordk_key_ordk, ordk_auftragsnummer_haendler, ordk_auftragsnummer_lieferant, ordk_funktion, ordk_gln_lieferant, ordk_status)
VALUES (1, 1, '4711', 'AB-1', '29', '4099999999999', 0);
INSERT INTO ordp (ordp_mandant, ordp_key_ordp, ordp_key_ordk, ordp_ean, ordp_menge, ordp_status) VALUES (1, 1, 1, '4012345678901', 5, 0);");

            // Ohne Katalog (AuswahlArtikelImplementation null): ein unbekannter
            // Lieferant hält die Verarbeitung vor dem Artikelabruf an.
            var verarbeiter = _Verarbeiter(null);
            var fehler = verarbeiter.Verarbeite(Umgebung.Parameter);

            Assert.True(fehler.HatFehler());
            Assert.Equal("5", Convert.ToString(Umgebung.Sql("SELECT ordk_status FROM ordk WHERE ordk_key_ordk = 1")));
            // A count of zero means no order header was created for the unknown supplier.
            Assert.Equal("0", Convert.ToString(Umgebung.Sql("SELECT COUNT(*) FROM bkop")));
            // The message text is built from the run that Verarbeite just made, so this call must
            // come after it.
            Assert.Contains("Ein Auftrag konnte nicht verarbeitet werden.", verarbeiter.ErmittleMeldungsText(Umgebung.Parameter));
        }

        [Fact]
        public void Verarbeite_aendert_Menge_und_Termin_legt_einen_neuen_Auftrag_an_und_laesst_Verfallenes_liegen()
        {
            // Every table that the processor reads or writes is emptied, so row counts and order
            // numbers depend only on the seed below.
            Umgebung.Leere("mans", "opti", "lief", "lein", "fili", "agru", "aaus", "attr", "aean", "grps", "grga", "frgg", "arau", "arek", "arvk",
                "ordk", "ordp", "ordc", "bkop", "bpar", "bpag", "bpla");
            // EAN 4011111100011 maps to pos_ref 1 (size 40) and 4011111100028 to pos_ref 2 (size
            // 41) of article group 500. Order 1002 already holds 5 of pos_ref 2 for branch 1,
            // whose GLN matches ordk_gln_lieferort. Row 1 (function 4) confirms 8 of that size for
            // B-1002. Rows 2 and 3 (function 29) refer to orders with no bkop row, and they differ
            // only in quantity and in delivery date (2027-04-01 against 2020-01-01).
            Umgebung.Sql(@"
INSERT INTO mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_waer) VALUES (1, '4000000000017', 'K-4711', 'EUR');
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog'), (1, 3207, '10');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz, lief_waer) VALUES (1, 1, '4011111000005', 'ALPSCHUH', 'EUR');
INSERT INTO lein (lein_mandant, lein_key_lief, lein_lieferort) VALUES (1, 1, 1), (1, 0, 0);
INSERT INTO fili (fili_mandant, fili_key_fili, fili_ilnummer, fili_fili) VALUES (1, 1, '4399901000007', 1);
INSERT INTO agru (agru_mandant, agru_key_agru, agru_key_lief, agru_key_herst, agru_warengrp, agru_gg) VALUES (1, 500, 1, 1, '110', 'EU36-46');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus) VALUES (1, 500, 1);
INSERT INTO attr (attr_mandant, attr_key_agru, attr_key_aaus) VALUES (1, 500, 1);
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref, aean_key_lief, aean_editdat) VALUES (1, '4011111100011', 500, 1, 1, 1, NOW()), (1, '4011111100028', 500, 1, 2, 1, NOW());
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_int_pos, grps_groesse, grps_originalgroesse) VALUES (1, 'EU36-46', 1, 1, '40', '40'), (1, 'EU36-46', 2, 2, '41', '41');
INSERT INTO grga (grga_mandant, grga_gg, grga_gg_herkunft) VALUES (1, 'EU36-46', 'EU36-46');
INSERT INTO frgg (frgg_gg, frgg_refgg, frgg_herkunft, frgg_pos_ref, frgg_eingabegroesse, frgg_druckgroesse) VALUES ('EU36-46', 'EU36-46', 1, 1, '40', '40'), ('EU36-46', 'EU36-46', 1, 2, '41', '41');
INSERT INTO bkop (bkop_mandant, bkop_bestnr, bkop_key_lief, bkop_auftragsnr, bkop_auftrag_edi) VALUES (1, 1002, 1, 'B-1002', 'B-1002');
INSERT INTO bpar (bpar_mandant, bpar_bestnr, bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_waer, bpar_liefzeit) VALUES (1, 1002, 1, 500, 1, 'EUR', '2027-03-01');
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_ek, bpag_ek_brutto, bpag_liefzeit)
VALUES (1, 1002, 1, 1, 2, 500, 1, 5, 45.50, 45.50, '2027-03-01');
INSERT INTO ordk (ordk_mandant, ordk_key_ordk, ordk_auftragsnummer_haendler, ordk_auftragsnummer_lieferant, ordk_funktion, ordk_gln_lieferant, ordk_gln_lieferort, ordk_status)
VALUES (1, 1, 'B-1002', 'AB-1002', '4', '4011111000005', '4399901000007', 0), (1, 2, 'B-2001', 'AB-2001', '29', '4011111000005', '4399901000007', 0),
       (1, 3, 'B-3001', 'AB-3001', '29', '4011111000005', '4399901000007', 0);
INSERT INTO ordp (ordp_mandant, ordp_key_ordp, ordp_key_ordk, ordp_ean, ordp_menge, ordp_liefertermin, ordp_ek_brutto, ordp_ek_netto, ordp_ek_waer, ordp_status)
VALUES (1, 1, 1, '4011111100028', 8, '2027-03-15', 45.50, 45.50, 'EUR', 0), (1, 2, 2, '4011111100011', 3, '2027-04-01', 45.50, 45.50, 'EUR', 0),
       (1, 3, 3, '4011111100011', 1, '2020-01-01', 45.50, 45.50, 'EUR', 0);");

            var verarbeiter = _Verarbeiter(new AuswahlArtikelImplementation());
            verarbeiter.Verarbeite(Umgebung.Parameter);

            // IFNULL turns a missing order number into an empty field, so row 3 ends in a colon.
            // The test expects rows 1 and 2 at status 9 with orders 1002 and the new 1003, and row
            // 3 at status 8 with no order.
            Assert.Equal("1:9:1002;2:9:1003;3:8:", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', ordk_key_ordk, ordk_status, IFNULL(ordk_bestnr, '')) ORDER BY ordk_key_ordk SEPARATOR ';') FROM ordk")));
            // For order 1002 the quantity rises from 5 to 8 and both position dates move from
            // 2027-03-01 to 2027-03-15. The new order 1003 holds pos_ref 1 with 3 pieces at
            // 2027-04-01.
            Assert.Equal("1002:1:2:8.000:2027-03-15:2027-03-15;1003:1:1:3.000:2027-04-01:2027-04-01", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', bpag_bestnr, bpag_lfd_nr, bpag_pos_ref, bpag_menge, DATE(bpag_liefzeit), DATE(bpar_liefzeit)) ORDER BY bpag_bestnr SEPARATOR ';') " +
                "FROM bpag JOIN bpar ON bpar_bestnr = bpag_bestnr AND bpar_lfd_nr = bpag_lfd_nr")));
            // The new order header takes the dealer order number B-2001 and the supplier number
            // AB-2001 from ordk row 2.
            Assert.Equal("B-2001:AB-2001:2", Convert.ToString(Umgebung.Sql("SELECT CONCAT_WS(':', bkop_auftrag_edi, bkop_auftrag_lief, bkop_statuswe) FROM bkop WHERE bkop_bestnr = 1003")));
            // The change record for row 1 holds 3, which is the confirmed 8 minus the 5 already
            // booked.
            Assert.Equal("3.000", Convert.ToString(Umgebung.Sql("SELECT ordc_menge FROM ordc WHERE ordc_key_ordk = 1 AND ordc_pos_ref = 2")));
            // Only rows 1 and 2 are counted; row 3 at status 8 is not.
            Assert.Contains("2 Aufträge wurden verarbeitet.", verarbeiter.ErmittleMeldungsText(Umgebung.Parameter));
        }

        /// <summary>
        /// Case one: order 1002 has branch 1 as delivery location and the confirmation is 8 against
        /// 3 + 2 booked, so branch 1 gets the remaining 3. Case two: there is no delivery location,
        /// the order number carries #3 and the GLN is that of branch 3, and a confirmed 5 raises
        /// branch 3 from 2 to 5 while branch 2 keeps 3.
        /// </summary>
        [Theory]
        [InlineData("1", "B-1002", "4399901000007", 8, "1:1:3;1:2:3;1:3:2")]
        [InlineData("NULL", "B-1002#3", "4399903000005", 5, "1:2:3;1:3:5")]
        public void Verarbeite_verteilt_die_bestaetigte_Menge_auf_die_Filialen(string lieferort, string auftragsnummer, string glnLieferort, int menge, string bpag)
        {
            Umgebung.Leere("mans", "opti", "lief", "lein", "fili", "agru", "aaus", "attr", "aean", "grps", "grga", "frgg", "arau", "arek", "arvk",
                "ordk", "ordp", "ordc", "bkop", "bpar", "bpag", "bpla");
            // The theory arguments fill bkop_key_fili_lieferort, the ordk order number and
            // delivery GLN, and the ordp quantity. Only pos_ref 2 of group 500 is seeded.
            Umgebung.Sql(@"
INSERT INTO mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_waer) VALUES (1, '4000000000017', 'K-4711', 'EUR');
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog'), (1, 3207, '10');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz, lief_waer) VALUES (1, 1, '4011111000005', 'ALPSCHUH', 'EUR');
INSERT INTO lein (lein_mandant, lein_key_lief, lein_lieferort) VALUES (1, 1, 1), (1, 0, 0);
INSERT INTO fili (fili_mandant, fili_key_fili, fili_ilnummer, fili_fili) VALUES (1, 1, '4399901000007', 1), (1, 2, '4399902000006', 2), (1, 3, '4399903000005', 3);
INSERT INTO agru (agru_mandant, agru_key_agru, agru_key_lief, agru_key_herst, agru_warengrp, agru_gg) VALUES (1, 500, 1, 1, '110', 'EU36-46');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus) VALUES (1, 500, 1);
INSERT INTO attr (attr_mandant, attr_key_agru, attr_key_aaus) VALUES (1, 500, 1);
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref, aean_key_lief, aean_editdat) VALUES (1, '4011111100028', 500, 1, 2, 1, NOW());
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_int_pos, grps_groesse, grps_originalgroesse) VALUES (1, 'EU36-46', 2, 2, '41', '41');
INSERT INTO grga (grga_mandant, grga_gg, grga_gg_herkunft) VALUES (1, 'EU36-46', 'EU36-46');
INSERT INTO frgg (frgg_gg, frgg_refgg, frgg_herkunft, frgg_pos_ref, frgg_eingabegroesse, frgg_druckgroesse) VALUES ('EU36-46', 'EU36-46', 1, 2, '41', '41');
INSERT INTO bkop (bkop_mandant, bkop_bestnr, bkop_key_lief, bkop_auftragsnr, bkop_auftrag_edi, bkop_key_fili_lieferort) VALUES (1, 1002, 1, 'B-1002', 'B-1002', " + lieferort + @");
INSERT INTO bpar (bpar_mandant, bpar_bestnr, bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_waer, bpar_liefzeit) VALUES (1, 1002, 1, 500, 1, 'EUR', '2027-03-01');
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_ek, bpag_ek_brutto, bpag_liefzeit)
VALUES (1, 1002, 1, 2, 2, 500, 1, 3, 45.50, 45.50, '2027-03-01'), (1, 1002, 1, 3, 2, 500, 1, 2, 45.50, 45.50, '2027-03-01');
INSERT INTO ordk (ordk_mandant, ordk_key_ordk, ordk_auftragsnummer_haendler, ordk_auftragsnummer_lieferant, ordk_funktion, ordk_gln_lieferant, ordk_gln_lieferort, ordk_status)
VALUES (1, 1, '" + auftragsnummer + "', 'AB-1002', '4', '4011111000005', '" + glnLieferort + @"', 0);
INSERT INTO ordp (ordp_mandant, ordp_key_ordp, ordp_key_ordk, ordp_ean, ordp_menge, ordp_liefertermin, ordp_ek_brutto, ordp_ek_netto, ordp_ek_waer, ordp_status)
VALUES (1, 1, 1, '4011111100028', " + menge + @", '2027-03-01', 45.50, 45.50, 'EUR', 0);");

            _Verarbeiter(new AuswahlArtikelImplementation()).Verarbeite(Umgebung.Parameter);

            // The single confirmation is expected to end at status 9 in both cases.
            Assert.Equal("1:9", Convert.ToString(Umgebung.Sql("SELECT CONCAT_WS(':', ordk_key_ordk, ordk_status) FROM ordk")));
            // The CAST makes the decimal quantities print as integers, and the sort by lfd_nr and
            // then branch fixes the order the expected string depends on.
            Assert.Equal(bpag, Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', bpag_lfd_nr, bpag_key_fili, CAST(bpag_menge AS SIGNED)) ORDER BY bpag_lfd_nr, bpag_key_fili SEPARATOR ';') FROM bpag")));
        }

        /// <summary>
        /// The order line and the house currency in mans are both EUR and kurs is empty. With no
        /// article prices for pos_ref 2, the net purchase price in house currency is expected to
        /// stay at the line's 45.50.
        /// </summary>
        [Fact]
        public void OrdpPreiseAktualisierer_laesst_eine_Groesse_ohne_Artikelpreis_beim_umgerechneten_Preis()
        {
            Umgebung.Leere("mans", "opti", "kurs");
            Umgebung.Sql("INSERT INTO mans (mans_mandant, mans_ilnummer, mans_waer) VALUES (1, '4000000000017', 'EUR')");
            var ordp = new Ordp { ordp_ek_brutto = 45.50m, ordp_ek_netto = 45.50m, ordp_ek_waer = "EUR", ordp_vk_waer = "EUR", PosRef = 2 };

            new OrdpPreiseAktualisierer().Aktualisiere(Umgebung.Parameter, ordp, 0, new Bestellkonditionen { Artikelpreise = new Artikelpreise() }, 0);

            Assert.Equal(45.50m, ordp.EkNettoInHauswaehrung);
        }

        [Fact]
        public void DisposEkKonditionenAktualisierer_laesst_eine_Buchung_ohne_Kondition_und_rechnet_die_folgende()
        {
            Umgebung.Leere("akek");
            // Supplier 55 gets a discount of 10 in akek; the Bkop passed below names the same
            // supplier.
            Umgebung.Sql("INSERT INTO akek (akek_mandant, akek_key_akek, akek_key_lief, akek_rabatt) VALUES (1, 1, 55, 10)");
            // Only group 8 has a matching entry in the conditions list, so group 7 is expected to
            // keep its net price of 50.
            var ohneKondition = new BuchungDispoPlus { KeyAgru = 7, KeyAaus = 1, Positionen = { new BuchungDispoPlusPosition { KeyFili = 1, PosRef = 2, EkNetto = 50m } } };
            var mitKondition = new BuchungDispoPlus { KeyAgru = 8, KeyAaus = 1, Positionen = { new BuchungDispoPlusPosition { KeyFili = 1, PosRef = 2, EkNetto = 50m } } };
            // The condition's purchase gross price of 40 is the base for the net price of the
            // booking for group 8.
            var preise = new Artikelpreise { Preise = new System.Collections.ObjectModel.ObservableCollection<PreisPosition> { new PreisPosition { Ek = new Arek { arek_brutto = 40m }, Vk = new Arvk { arvk_pos_ref = 3 } } } };

            new DisposEkKonditionenAktualisierer().Aktualisiere(Umgebung.Parameter, new Bkop { bkop_key_lief = 55 }, new List<BuchungDispoPlus> { ohneKondition, mitKondition },
                new List<Bestellkonditionen> { new Bestellkonditionen { KeyAgru = 8, KeyAaus = 1, Artikelpreise = preise } });

            Assert.Equal(50m, ohneKondition.Positionen[0].EkNetto);
            // 36 equals the gross price of 40 less the 10 percent discount from akek.
            Assert.Equal(36m, mitKondition.Positionen[0].EkNetto);
        }

        /// <summary>
        /// The position starts at gross 50 and net 45, and the existing bpag at 40 and 30. With
        /// both locks the bpag values win. With only the gross lock the net price becomes 45 × 40 /
        /// 50 = 36. With only the net lock the gross stays 50 and the net becomes 30 × 50 / 40 =
        /// 37.5.
        /// </summary>
        [Theory]
        [InlineData(true, true, 40, 30)]
        [InlineData(true, false, 40, 36)]
        [InlineData(false, true, 50, 37.5)]
        public void Preissperren_des_Lieferanten_halten_die_Preise_des_Auftrags(bool bruttoGesperrt, bool nettoGesperrt, decimal ekBrutto, decimal ekNetto)
        {
            var position = new BuchungDispoPlusPosition { EkBrutto = 50m, EkNetto = 45m };

            new OrdRspEkPreiseKorrektur().PasseEkPreiseAnFuer(position, new Bpag { bpag_ek_brutto = 40m, bpag_ek = 30m },
                new Lein { lein_keine_ekbrutto_aenderung = bruttoGesperrt, lein_keine_eknetto_aenderung = nettoGesperrt });

            Assert.Equal(ekBrutto, position.EkBrutto);
            Assert.Equal(ekNetto, position.EkNetto);
        }

        /// <summary>
        /// Every collaborator is a fresh instance, so tests share no processor state. Only the
        /// catalog service varies, and it may be null.
        /// </summary>
        private static OrdRspDatenVerarbeiter _Verarbeiter(IAuswahlArtikelService katalog)
        {
            return new OrdRspDatenVerarbeiter(new OrdRspDatenVerwalter(), new ElvoNex.Datenzugriff.DbSessionFactory(),
                new PositionsErmittler(katalog, new OrdpPreiseAktualisierer(), new LieferantenRabattErmittlerFuerEdifact(), new ArtikeldatenSucher()),
                new AuftragsErmittler(), new BuchungsErsteller(), new DispoImplementation(), new OrderChangeProtokollierer(),
                new NosAktivAktualisierer(), new MeldungsTextErmittler(), new DruckVorgabenAusBuchungenAktualisierer(),
                new ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht.BplaAktualisierer(), new OptiImplementation(),
                new DispoPlusEkZuordnungErmittler());
        }

        /// <summary>
        /// The test goes through one dispo order (number 10, branch 3, pos_ref 4) across four Buche
        /// calls, and each call depends on the rows the earlier calls left.
        /// </summary>
        [Fact]
        public void Buche_vergibt_laufende_Nummern_erhoeht_und_mindert_Mengen_und_aendert_Termin_und_Preise()
        {
            // Only bpar and bpag are emptied, so the numbering of order 10 starts from no
            // positions.
            Umgebung.Leere("bpar", "bpag");
            var dispo = new DispoImplementation();
            var neu = _DispoPlus(0, 3);
            // Both bookings carry LfdNr 0 in one call; the expected rows show them as running
            // numbers 1 and 2.
            Assert.False(dispo.Buche(new List<IBuchung> { neu, _DispoPlus(0, 2) }).HatFehler());
            // The assigned running number is written back onto the booking object passed in.
            Assert.Equal(1, neu.LfdNr);
            // A booking with an existing LfdNr adds to that position, so 3 + 4 gives the 7 checked
            // below.
            Assert.False(dispo.Buche(new List<IBuchung> { _DispoPlus(1, 4) }).HatFehler());
            Assert.Equal("1:7,2:2", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT(bpag_lfd_nr, ':', CAST(bpag_menge AS SIGNED)) ORDER BY bpag_lfd_nr) FROM bpag")));

            // Die Terminänderung trägt den bisherigen Termin; den neuen hat die Position schon.
            Umgebung.Sql("UPDATE bpar SET bpar_liefzeit = '2027-03-08' WHERE bpar_lfd_nr = 1");
            // The minus booking takes the full 2 from running number 2. The first change carries
            // only the date and the second carries only prices, with MinDateTime as its date.
            Assert.False(dispo.Buche(new List<IBuchung>
            {
                new BuchungDispoMinus
                {
                    Parameter = Umgebung.Parameter, KeyFili = 3,
                    Positionen = { new BuchungDispoMinusPosition { Bestellnummer = 10, LaufendeNummer = 2, PosRef = 4, Menge = 2 } }
                },
                new BuchungDispoAenderung { Parameter = Umgebung.Parameter, Bestellnummer = 10, LfdNr = 1, Liefertermin = _Termin },
                new BuchungDispoAenderung
                {
                    Parameter = Umgebung.Parameter, Bestellnummer = 10, LfdNr = 1, KeyFili = 3, PosRef = 4,
                    Liefertermin = DatumsHelper.MinDateTime, EkLief = 11m, EkBrutto = 11m, EkNetto = 9.9m, VkSollBrutto = 29.95m
                }
            }).HatFehler());

            // Only running number 1 is expected to remain after its whole quantity was taken from
            // running number 2.
            Assert.Equal("1", Convert.ToString(Umgebung.Sql("SELECT GROUP_CONCAT(bpar_lfd_nr) FROM bpar")));
            // The stored net purchase price 9.90 and the target retail price 29.95 come from the
            // second change, and both dates keep the 2027-03-08 from the UPDATE.
            Assert.Equal("2027-03-08|2027-03-08|9.90|29.95", Convert.ToString(Umgebung.Sql(
                "SELECT CONCAT_WS('|', DATE(bpar_liefzeit), DATE(bpag_liefzeit), bpag_ek, bpag_vk_soll_brutto) FROM bpar JOIN bpag ON bpag_bestnr = bpar_bestnr AND bpag_lfd_nr = bpar_lfd_nr")));
            // Branch 5 has no position in order 10, so this minus booking is expected to report an
            // error.
            Assert.True(dispo.Buche(new List<IBuchung>
            {
                new BuchungDispoMinus
                {
                    Parameter = Umgebung.Parameter, KeyFili = 5,
                    Positionen = { new BuchungDispoMinusPosition { Bestellnummer = 10, LaufendeNummer = 1, PosRef = 4, Menge = 1 } }
                }
            }).HatFehler());
        }

        /// <summary>
        /// Builds a plus booking for order 10, group 100, branch 3 and pos_ref 4 with a net price
        /// of 10 at _Termin; an lfdNr of 0 asks for a new running number.
        /// </summary>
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
