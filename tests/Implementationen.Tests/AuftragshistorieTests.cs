/*
 * Tests the order-history service on one seeded order with a confirmation and two changes.
 * HoleAuftraegeFuer rebuilds the earlier states of an order from the current bpag rows by rolling
 * back the ordc rows newest first. SpeichereBemerkung stores a remark on the order.
 * _LegeAuftraegeAn clears and refills every table the tests read, so each test starts from the
 * same data, and _Auswahl builds a one-field filter plus the flags that choose which states come
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;
using Implementationen.EDI.Auftragshistorie;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job W2 (Auftragshistorie): die Stände eines Auftrags aus Bestätigung und Änderungen, der
    /// Filter der Auswahl und die Bemerkung zum Auftrag.
    /// </summary>
    [Collection("Umgebung")]
    public class AuftragshistorieTests
    {
        public AuftragshistorieTests(Umgebung umgebung)
        {
            // BasisFabrik is static, so this assignment is in place before each test and stays set
            // for any test that runs after it.
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        /// <summary>
        /// Auftrag 1001 (40: 12, 41: 8 Stück, Termin 10.5.) mit Bestätigung 10 (Preise der 41),
        /// Änderung 11 (+2 Stück der 40) und Änderung 12 (Termin, vorher 3.5.); Auftrag 1002 ohne
        /// Bestätigung, beim selben Lieferanten.
        /// </summary>
        private static string _LegeAuftraegeAn()
        {
            Umgebung.Leere("opti", "lief", "agru", "aaus", "grps", "bkop", "bpar", "bpag", "ordk", "ordc");
            var bilder = Umgebung.NeuesVerzeichnis();
            // nova.png holds three bytes, and they must come back unchanged as the position's
            // Bild; its folder is stored as option 5000.
            File.WriteAllBytes(Path.Combine(bilder, "nova.png"), new byte[] { 1, 2, 3 });
            // Sizes 40 and 41 are pos_ref 1 and 2 of size group G40. ordk 10 (funktion '9')
            // becomes the confirmation, while 11 and 12 (funktion '4') become changes. Each ordc
            // row fills only the columns its event touched: 10 the size-41 prices, 11 two pieces
            // of size 40, and 12 the earlier size-40 delivery date.
            Umgebung.Sql(@"
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5000, '" + bilder + @"');
INSERT INTO agru (agru_mandant, agru_key_agru, agru_artnr, agru_bez, agru_gg) VALUES (1, 500, 4711, 'Nova', 'G40');
INSERT INTO aaus (aaus_mandant, aaus_key_agru, aaus_key_aaus, aaus_bild_name) VALUES (1, 500, 1, 'nova.png');
INSERT INTO grps (grps_mandant, grps_gg, grps_pos_ref, grps_groesse) VALUES (1, 'G40', 1, '40'), (1, 'G40', 2, '41');
INSERT INTO bkop (bkop_mandant, bkop_bestnr, bkop_key_lief) VALUES (1, 1001, 7), (1, 1002, 7);
INSERT INTO bpar (bpar_mandant, bpar_bestnr, bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_liefzeit) VALUES
 (1, 1001, 1, 500, 1, '2024-05-10'), (1, 1002, 1, 500, 1, '2024-06-01');
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_menge, bpag_ek, bpag_ek_brutto, bpag_vk_soll_brutto, bpag_liefzeit) VALUES
 (1, 1001, 1, 1, 1, 12, 40, 50, 100, '2024-05-10'), (1, 1001, 1, 1, 2, 8, 40, 50, 100, '2024-05-10'), (1, 1002, 1, 1, 1, 5, 40, 50, 100, '2024-06-01');
INSERT INTO ordk (ordk_key_ordk, ordk_mandant, ordk_funktion, ordk_bestnr, ordk_editdat) VALUES
 (10, 1, '9', 1001, '2024-03-03'), (11, 1, '4', 1001, '2024-03-10'), (12, 1, '4', 1001, '2024-03-20');
INSERT INTO ordc (ordc_mandant, ordc_key_ordk, ordc_bestnr, ordc_lfd_nr, ordc_key_fili, ordc_pos_ref, ordc_menge, ordc_liefertermin,
  ordc_ek_lief, ordc_ek_brutto, ordc_ek_netto, ordc_vk_soll, ordc_anlagedatum) VALUES
 (1, 10, 1001, 1, 1, 2, NULL, NULL, 45, 55, 45, 100, '2024-03-03'),
 (1, 11, 1001, 1, 1, 1, 2, NULL, NULL, NULL, NULL, NULL, '2024-03-10'),
 (1, 12, 1001, 1, 1, 1, NULL, '2024-05-03', NULL, NULL, NULL, NULL, '2024-03-20');");
            return bilder;
        }

        private static Auswahl _Auswahl(string feld, object wert, bool aenderungen, bool auftrag, bool bestaetigung, Auftragsreferenz referenz)
        {
            return new Auswahl
            {
                Filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, feld, wert),
                AlleAenderungen = aenderungen, Auftrag = auftrag, Bestaetigung = bestaetigung, Auftragsreferenz = referenz
            };
        }

        [Fact]
        public void HoleAuftraegeFuer_gibt_aktuellen_Stand_je_Aenderung_einen_Bestaetigung_und_Original_mit_Summen_und_Differenzen()
        {
            _LegeAuftraegeAn();

            var staende = new AuftragshistorieImplementation().HoleAuftraegeFuer(Umgebung.Parameter,
                _Auswahl("bkop_bestnr", 1001, true, true, true, Auftragsreferenz.Auftrag));

            // States run newest to oldest: 1 is the current order, 2 change 12, 3 change 11, 4
            // confirmation 10 and 5 the original; AuftragsStatus marks them 0, 3, 3, 2, 0.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, staende.Select(a => a.Nummer));
            Assert.Equal(new byte[] { 0, 3, 3, 2, 0 }, staende.Select(a => a.AuftragsStatus));
            Assert.Equal(new[] { 0, 12, 11, 10, 0 }, staende.Select(a => a.KeyOrdk));
            Assert.True(staende[3].IstBestaetigung && staende[4].IstAuftrag);
            // The current state is 12 + 8 = 20 pieces at 50, so 1000. Rolling back change 11's 2
            // pieces of size 40 gives 18 pieces, and 10 × 50 + 8 × 50 = 900, from change 11's
            // state on.
            Assert.Equal(new[] { 20m, 20m, 18m, 18m, 18m }, staende.Select(a => a.Menge));
            // Die Bestätigung nimmt den Preis der 41 zurück: 10 * 50 + 8 * 55 brutto.
            Assert.Equal(new[] { 1000m, 1000m, 900m, 940m, 940m }, staende.Select(a => a.EkBrutto));
            var aktuell = staende[0];
            Assert.Equal(new DateTime(2024, 5, 10), aktuell.Liefertermin);
            Assert.Equal(new DateTime(2024, 5, 3), staende[1].Liefertermin);
            // Differences compare the current state with the 18-piece state at 940: 20 − 18 = 2
            // pieces, 1000 − 940 = 60, and 10 May − 3 May = 7 days.
            Assert.Equal(2m, aktuell.MengeDifferenz);
            Assert.Equal(7, aktuell.LieferterminDifferenz);
            Assert.Equal(60m, aktuell.EkBruttoDifferenz);
            // Rabatt is the share that netto leaves off brutto: (50 − 40) / 50 = 20 %. The
            // confirmed state has netto 10 × 40 + 8 × 45 = 760 on brutto 940, which is 19.15 %, so
            // the difference is 20 − 19.15 = 0.85.
            Assert.Equal(20m, aktuell.Rabatt);
            Assert.Equal(0.85m, aktuell.RabattDifferenz);
            var position = aktuell.Auftragspositionen.Single();
            // One bpar line gives one position, with its quantities split per size of group G40 in
            // pos_ref order.
            Assert.Equal(new[] { "40", "41" }, position.Auftragsmengen.Select(m => m.Groesse));
            Assert.Equal(new byte[] { 1, 2, 3 }, position.Bild);
            Assert.Equal(4711, position.Artikelnummer);
        }

        [Fact]
        public void Bestaetigung_ohne_eigene_Aenderung_folgt_dem_zurueckgespielten_Stand_auch_bei_teilweisen_Preisen()
        {
            _LegeAuftraegeAn();
            // Die Bestätigung 10 hat keinen Änderungssatz; Änderung 11 bringt nur den Bruttopreis.
            Umgebung.Sql("DELETE FROM ordc WHERE ordc_key_ordk = 10; UPDATE ordc SET ordc_ek_brutto = 52 WHERE ordc_key_ordk = 11;");

            // With no row of its own, the confirmation takes the values rolled back from change
            // 11. Size 40 then cost 52, so 10 × 52 + 8 × 50 = 920 for change 11, the confirmation
            // and the original.
            var staende = new AuftragshistorieImplementation().HoleAuftraegeFuer(Umgebung.Parameter,
                _Auswahl("bkop_bestnr", 1001, true, true, true, Auftragsreferenz.Auftrag));

            Assert.Equal(new[] { 0, 12, 11, 10, 0 }, staende.Select(a => a.KeyOrdk));
            Assert.Equal(new[] { 20m, 20m, 18m, 18m, 18m }, staende.Select(a => a.Menge));
            Assert.Equal(new[] { 1000m, 1000m, 920m, 920m, 920m }, staende.Select(a => a.EkBrutto));
        }

        [Fact]
        public void HoleAuftraegeFuer_zeigt_nur_die_gewaehlten_Staende_der_gefilterten_Auftraege_und_ohne_Filter_nichts()
        {
            _LegeAuftraegeAn();
            var dienst = new AuftragshistorieImplementation();

            // With only the confirmation chosen, the result holds the current state and the
            // confirmation. The difference of 60 is measured against the confirmation's 940, and
            // the confirmation measured against itself gives 0.
            var bestaetigt = dienst.HoleAuftraegeFuer(Umgebung.Parameter, _Auswahl("bkop_bestnr", 1001, false, false, true, Auftragsreferenz.Bestaetigung));
            Assert.Equal(new[] { 1, 2 }, bestaetigt.Select(a => a.Nummer));
            Assert.Equal(new byte[] { 0, 2 }, bestaetigt.Select(a => a.AuftragsStatus));
            Assert.Equal(60m, bestaetigt[0].EkBruttoDifferenz);
            Assert.Equal(0m, bestaetigt[1].EkBruttoDifferenz);

            // Zwei Aufträge des Lieferanten: die Bestätigungen und Änderungen werden für alle
            // Bestellnummern zusammen gelesen (eine ODER-Gruppe) und je Auftrag zugeordnet.
            var beide = dienst.HoleAuftraegeFuer(Umgebung.Parameter, _Auswahl("bkop_key_lief", 7, true, true, true, Auftragsreferenz.Auftrag));
            // Order 1001 contributes its five states; order 1002, which has neither confirmation
            // nor changes, contributes only the current state and the original.
            Assert.Equal(new[] { 1001, 1001, 1001, 1001, 1001, 1002, 1002 }, beide.Select(a => a.BestellNr));

            // An empty filter returns no order rather than every order.
            Assert.Empty(dienst.HoleAuftraegeFuer(Umgebung.Parameter, new Auswahl { Filter = new List<Filterkriterium>(), Auftrag = true }));
        }

        [Fact]
        public void SpeichereBemerkung_schreibt_die_Bemerkung_in_bkop_und_meldet_einen_unbekannten_Auftrag()
        {
            _LegeAuftraegeAn();
            var dienst = new AuftragshistorieImplementation();

            // The remark lands in bkop_bemerkung of the matching order. An order number with no
            // bkop row comes back as an error.
            Assert.False(dienst.SpeichereBemerkung(Umgebung.Parameter, 1002, "nachfassen").HatFehler());
            Assert.Equal("nachfassen", Umgebung.Sql("SELECT bkop_bemerkung FROM bkop WHERE bkop_bestnr = 1002"));
            Assert.True(dienst.SpeichereBemerkung(Umgebung.Parameter, 999, "x").HatFehler());
        }
    }
}
