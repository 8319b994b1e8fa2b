/*
 * Tests the reorder rules of the NOS run piece by piece and as a whole. NosBuchungsMengenErmittler
 * turns a stock row and Nose settings into an order quantity, reading open dispositions from bpag.
 * VpeMengenInBuchungKorrigierer moves the per-size quantities of a booking onto a pack-size
 * multiple. The full-run test fills the master tables and lets NosOrderErsteller write orders into
 * bkop, bpar and bpag plus an XML file. The last test drives LieferantenBestellungImplementation
 * on a prepared order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T1 (NOS): die Mengenregeln der Nachbestellung (Bestand, Transfer, Leihgabe, offene
    /// Dispositionen im Zeitfenster, Auffüllen bis zum Höchstbestand, Runden auf die VPE) und der
    /// ganze Lauf über NosOrderErsteller mit den Konditionen aus dem Webkatalog (stubs/WebKatalog).
    /// </summary>
    [Collection("Umgebung")]
    public class NosTests : IClassFixture<WebKatalogUmgebung>
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the factory below is set before every
        /// test; the parameter only receives the collection fixture.
        /// </summary>
        public NosTests(Umgebung umgebung)
        {
            // BasisFabrik is a static delegate, so this setting stays in place for later tests in
            // the same process too.
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        [Fact]
        public void Buchungsmenge_fuellt_bis_zum_Hoechstbestand_und_zaehlt_Transfer_Leihgabe_und_offene_Dispositionen_im_Zeitfenster()
        {
            Umgebung.Leere("bpag");
            // Today's date as yyyy-MM-dd is spliced into the SQL, so the delivery dates stay two
            // and thirty days ahead whenever the test runs.
            string heute = DateTime.Today.ToString("yyyy-MM-dd");
            // Offen 5 - 2 = 3 im Fenster; die Disposition in 30 Tagen liegt außerhalb.
            Umgebung.Sql(@"
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_eing_menge, bpag_liefzeit)
VALUES (1, 7, 1, 3, 2, 500, 1, 5, 2, DATE_ADD('" + heute + @"', INTERVAL 2 DAY)),
       (1, 8, 1, 3, 2, 500, 1, 9, 0, DATE_ADD('" + heute + "', INTERVAL 30 DAY));");
            var ermittler = new NosBuchungsMengenErmittler();
            // Both flags are set here; the 5-day delay and 14 days until delivery set the window,
            // which takes in the order two days out but not the one thirty days out.
            var nose = new Nose { nose_auswahl_ist_bestand = true, nose_dispo_ist_bestand = true, nose_bestand_tage_lieferverzug = 5, nose_bestand_tage_bis_lieferung = 14 };
            Func<decimal, Abes> abes = bestand => new Abes
            {
                abes_key_agru = 500, abes_key_aaus = 1, abes_key_fili = 3, abes_pos_ref = 2, abes_m_bestand = bestand, abes_m_transfer = 1,
                abes_m_leihgabe = 4, abes_m_dispo = 1, abes_min_best = 10, abes_max_best = 20
            };

            // Traced with the flags: stock 2 plus transfer 1, loan 4 and open 3 gives 10, and
            // filling to the maximum of 20 orders 10.
            Assert.Equal(10, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(2), nose));
            // Default Nose settings count only 3 of these quantities, so 20 - 3 = 17 is ordered.
            Assert.Equal(17, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(2), new Nose()));
            // Stock 10 already reaches the minimum of 10, so nothing is ordered, although filling
            // to 20 would need more.
            Assert.Equal(0, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(10), new Nose()));
        }

        [Fact]
        public void Vpe_rundet_die_Gesamtmenge_auf_oder_ab_und_verteilt_die_Differenz_nach_Groessen()
        {
            var korrigierer = new VpeMengenInBuchungKorrigierer();
            var konditionen = new Bestellkonditionen { Vpe1 = 6 };

            // Traced: sizes 3,2,2 total 7, rounded up to 12; the difference of 5 is handed out one
            // unit at a time from the first size, giving +2,+2,+1.
            Assert.Equal("5,4,3", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), konditionen, new Nose { nose_vpe_aufrunden = true })));
            // Rounding down goes to 6, and the one unit removed comes off the first size.
            Assert.Equal("2,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), konditionen, new Nose())));
            // Mit VPE 4 und 6 passen 8 und 6; ohne VPE bleibt jede Menge.
            var zweiVpe = new Bestellkonditionen { Vpe1 = 4, Vpe2 = 6 };
            // Seven rounds up to 8, so the single extra unit goes to size 1.
            Assert.Equal("4,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), zweiVpe, new Nose { nose_vpe_aufrunden = true })));
            Assert.Equal("3,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), new Bestellkonditionen(), new Nose())));
        }

        [Fact]
        public void Erstelle_bestellt_fuer_den_faelligen_Lieferanten_bis_zum_Hoechstbestand_auf_die_VPE_gerundet()
        {
            // Clears every table the run reads or writes, so rows from other tests cannot add
            // orders or stock.
            Umgebung.Leere("mans", "opti", "lief", "lein", "nose", "agru", "aaus", "attr", "aean", "arek", "arvk", "grps", "nosl", "abes", "bkop", "bpar", "bpag");
            string transfer = Umgebung.NeuesVerzeichnis();
            // Trekking Pro (Katalog 1001: VPE 6, letzte Bestellung 2027-12-31) bei Alpina, fällig
            // seit gestern; Bergwerk lief heute schon.
            Umgebung.Sql(@"
INSERT INTO mans (mans_mandant, mans_ilnummer, mans_vertriebskundennr, mans_waer) VALUES (1, '4000000000017', 'K-4711', 'EUR');
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5055, 'http://127.0.0.1:8734/WebKatalog'), (1, 5002, '" + transfer + @"');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz) VALUES (1, 1, '4011111000005', 'ALPSCHUH'), (1, 3, '4033333000009', 'BERGWERK');
INSERT INTO lein (lein_mandant, lein_key_lief, lein_eans_nach_x_monaten_loeschen) VALUES (1, 1, 24), (1, 3, 24);
INSERT INTO nose (nose_mandant, nose_key_lief, nose_aktiv, nose_frequenz, nose_datum_letzte_ausfuehrung, nose_beig, nose_liefertermin_heute_plus, nose_maximalauftragswert, nose_vpe_aufrunden)
VALUES (1, 1, 1, 1, CURDATE() - INTERVAL 1 DAY, 'N', 7, 5000, 1), (1, 3, 1, 1, CURDATE(), 'N', 7, 5000, 1);
INSERT INTO agru (agru_mandant, agru_key_agru, agru_key_lief, agru_key_herst, agru_gg) VALUES (1, 500, 1, 1, 'EU36-46');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus) VALUES (1, 500, 1);
INSERT INTO attr (attr_mandant, attr_key_agru, attr_key_aaus) VALUES (1, 500, 1);
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_groesse) VALUES (1, 'EU36-46', 1, '40'), (1, 'EU36-46', 2, '41');
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref, aean_key_lief, aean_editdat) VALUES (1, '4011111100011', 500, 1, 1, 1, CURDATE()), (1, '4011111100028', 500, 1, 2, 1, CURDATE());
INSERT INTO arek (arek_mandant, arek_key_agru, arek_key_aaus, arek_pos_ref, arek_ab, arek_ek_waer, arek_netto) VALUES (1, 500, 1, 1, CURDATE(), 'EUR', 45.5), (1, 500, 1, 2, CURDATE(), 'EUR', 45.5);
INSERT INTO arvk (arvk_mandant, arvk_key_agru, arvk_key_aaus, arvk_key_fili, arvk_pos_ref, arvk_ab, arvk_vk_soll) VALUES (1, 500, 1, 0, 1, CURDATE(), 99.95), (1, 500, 1, 0, 2, CURDATE(), 99.95);
INSERT INTO nosl (nosl_mandant, nosl_key_agru, nosl_key_aaus, nosl_key_lief) VALUES (1, 500, 1, 1);
INSERT INTO abes (abes_mandant, abes_key_agru, abes_key_aaus, abes_key_fili, abes_pos_ref, abes_min_best, abes_max_best, abes_m_bestand, abes_m_transfer, abes_m_eingang)
VALUES (1, 500, 1, 3, 1, 4, 10, 1, 0, 5), (1, 500, 1, 3, 2, 4, 10, 2, 1, 5);");

            // The expected string below reads: one order, supplier key 1, ordered flag 1, then
            // bpag_key_fili/bpag_pos_ref/quantity per position. Size 1 needs 10 - 1 = 9 and size 2
            // needs 10 - 3 = 7, so the abes_m_eingang of 5 does not reduce either.
            var fehler = new NosOrderErsteller().Erstelle(Umgebung.Parameter);

            Assert.False(fehler.HatFehler(), fehler.ToString());
            // 9 + 7 = 16 aufgerundet auf 18 (VPE 6), die Differenz geht an die Größen.
            Assert.Equal("1/1/1:3/1/10,3/2/8", Convert.ToString(Umgebung.Sql(
                "SELECT CONCAT(COUNT(DISTINCT bkop_bestnr), '/', MAX(bkop_key_lief), '/', MAX(CAST(bkop_bestellt AS SIGNED)), ':', " +
                "(SELECT GROUP_CONCAT(CONCAT(bpag_key_fili, '/', bpag_pos_ref, '/', CAST(bpag_menge AS SIGNED)) ORDER BY bpag_pos_ref) FROM bpag)) FROM bkop")));
            // The XML lands in the Bestellung subfolder of the directory stored under opti 5002.
            Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(transfer, "Bestellung"), "Bestellung_*.xml"));
        }

        [Fact]
        public void Bestellung_schreibt_den_Auftrag_in_den_Transferordner_und_vermerkt_ihn_als_bestellt()
        {
            Umgebung.Leere("opti", "lief", "bkop", "bpar", "bpag");
            string transfer = Umgebung.NeuesVerzeichnis();
            Umgebung.Sql(@"
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5002, '" + transfer + @"');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer, lief_kurz) VALUES (1, 100, '4011111000005', 'Alpina');
INSERT INTO bkop (bkop_mandant, bkop_bestnr, bkop_key_lief, bkop_auftragsnr, bkop_beig) VALUES (1, 9, 100, 'NOOS@@9', 'N');
INSERT INTO bpar (bpar_mandant, bpar_bestnr, bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_katalognr, bpar_liefzeit) VALUES (1, 9, 1, 500, 1, 'K24', '2027-03-01');
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_ek, bpag_liefzeit)
VALUES (1, 9, 1, 3, 2, 500, 1, 12, 45.5, '2027-03-01');");

            // Order 10 has no bkop row: the missing order must be reported while order 9 is still
            // written.
            var fehler = new Buchungen.LieferantenBestellungImplementation().FuehreBestellungDurch(Umgebung.Parameter, new List<int> { 9, 10 });

            // Exactly one message, so order 9 went through without error.
            Assert.Equal(new[] { "Auftrag 10 nicht gefunden." }, fehler.Fehlermeldungen.Select(f => f.Fehlermeldung));
            Assert.Equal("1", Convert.ToString(Umgebung.Sql("SELECT CAST(bkop_bestellt AS SIGNED) FROM bkop WHERE bkop_bestnr = 9")));
            // The file name carries the order number after Bestellung_; Single fails if none or
            // several match.
            string datei = System.IO.Directory.GetFiles(System.IO.Path.Combine(transfer, "Bestellung"), "Bestellung_9_*.xml").Single();
            var xml = System.Xml.Linq.XDocument.Load(datei);
            Assert.Equal("4011111000005", xml.Root.Element("KOPF").Element("LIEFERANT_ILN").Value);
            // MENGE holds the bpag_key_fili, bpag_pos_ref, bpag_menge and bpag_ek values in that
            // order; the price is written with a dot and two decimals, so 45.5 becomes 45.50.
            Assert.Equal("3/2/12/45.50", string.Join("/", xml.Root.Element("POSITIONEN").Element("POSITION").Element("MENGE").Elements().Select(e => e.Value)));
        }

        /// <summary>
        /// Adds positions from the last size to the first, so list order is the reverse of PosRef
        /// and the corrector cannot rely on it; PosRef is the array index plus 1.
        /// </summary>
        private static BuchungDispoPlus _Buchung(params int[] mengen)
        {
            var buchung = new BuchungDispoPlus();
            for (int i = mengen.Length - 1; i >= 0; i--)
            {
                buchung.Positionen.Add(new BuchungDispoPlusPosition { KeyFili = 3, PosRef = (byte)(i + 1), Menge = mengen[i] });
            }
            return buchung;
        }

        private static string _Mengen(BuchungDispoPlus buchung)
        {
            // Reads quantities back in PosRef order, comma-separated, to match the expected
            // strings.
            return string.Join(",", buchung.Positionen.OrderBy(p => p.PosRef).Select(p => p.Menge));
        }
    }
}
