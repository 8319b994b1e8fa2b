/*
 * Tests the despatch-advice import. DesAdvVerarbeiter fetches EDIFACT files from the FTP folder an
 * edem row names and reads each message into a dadk head with dadp positions.
 * DesAdvDatenAbgleicher then matches the positions against order B-1 in bkop, bpar and bpag,
 * setting status codes and collecting errors. _Auftrag clears and seeds the order, supplier,
 * branch and EAN tables and returns the transfer folder, while _Nachricht builds one DESADV
 * message. The first two tests run the whole chain; the third calls GleicheAb directly on
 * hand-built positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Edifact.Import;
using ElvoNex.Implementationen.Edifact.Import.DesAdv;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T4 (DESADV): Download, Einlesen nach dadk/dadp und Abgleich mit dem Auftrag
    /// (bkop/bpar/bpag) mit dem Ergebnistext; danach die Regeln des Abgleichs je Position.
    /// </summary>
    [Collection("Umgebung")]
    public class DesAdvTests
    {
        private readonly Umgebung _Umgebung;

        public DesAdvTests(Umgebung umgebung)
        {
            _Umgebung = umgebung;
            // BasisFabrik is static; setting it here makes sure it is in place before each test.
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        [Fact]
        public void VerarbeiteEdiDaten_gleicht_die_Lieferavise_ab_und_zaehlt_sie_im_Ergebnistext()
        {
            var transfer = _Auftrag();
            var ftp = Path.Combine(_Umgebung.FtpVerzeichnis, "dcc");
            Directory.CreateDirectory(ftp);
            // Messages 1 and 2 are dated from DatumsBereitsteller.Jetzt(), so they count as
            // current; message 3 is dated 2020.
            var heute = DatumsBereitsteller.Jetzt().ToString("yyyyMMdd");
            // The file holds one interchange with three messages of one position each. LS-1
            // delivers the 12 ordered pieces, and LS-2 delivers 4 of an EAN that belongs to
            // article 200, which is not in the order. LS-3 repeats LS-1 with the old date, and
            // UNZ+3 gives the message count.
            File.WriteAllText(Path.Combine(ftp, "A_DESADV_1.EDI"), "UNB+UNOC:3+4012345000009:14+4399901000007:14+240115:0930+1'" +
                _Nachricht(1, heute, "4012345678901", 12) + _Nachricht(2, heute, "4012345678918", 4) +
                _Nachricht(3, "20200101", "4012345678901", 12) + "UNZ+3+1'");
            Umgebung.Sql($@"
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
VALUES (1, 7, 'DCC', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'dcc');");

            var verarbeiter = new DesAdvVerarbeiter(new VerzeichnisImportierer(), new EdemVerarbeiter(),
                new DesAdvDatenVerarbeiter(new DesAdvDatenVerwalter(), new DesAdvMeldungsTextErmittler(), _Abgleicher(), new FiliImplementation()),
                new EdifactPathProvider());
            var ergebnis = verarbeiter.VerarbeiteEdiDaten(Umgebung.Parameter);

            // Only two of the three messages appear in the result lines, LS-1 as processed and
            // LS-2 as not processed. LS-3 ends with head status 8 and its position left at 0.
            Assert.Equal("1 EDI-Datei(en) mit 3 Nachricht(en) eingelesen.\r\nEin Auftrag konnte nicht verarbeitet werden.\r\nEin Auftrag wurde verarbeitet.\r\n", ergebnis);
            // Each entry reads delivery note:head status:position status, in head key order.
            Assert.Equal("LS-1:9:9,LS-2:5:5,LS-3:8:0", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', dadk_lieferscheinnummer, dadk_status, dadp_status) ORDER BY dadk_key_dadk) FROM dadk JOIN dadp ON dadp_key_dadk = dadk_key_dadk")));
            // After reading, the file moves to the Old folder under the transfer folder; 0007
            // comes from edem number 7.
            Assert.True(File.Exists(Path.Combine(transfer, "Import", "Edi", "0007", "DesAdv", "Old", "A_DESADV_1.EDI")));
        }

        [Fact]
        public void Eine_EAN_auf_zwei_Positionen_wird_als_nicht_eindeutig_gemeldet()
        {
            _Auftrag();
            var ftp = Path.Combine(_Umgebung.FtpVerzeichnis, "dcc");
            Directory.CreateDirectory(ftp);
            var heute = DatumsBereitsteller.Jetzt().ToString("yyyyMMdd");
            // The replacement adds a second LIN with the same EAN and 6 pieces and raises the UNT
            // segment count from 7 to 9.
            File.WriteAllText(Path.Combine(ftp, "B_DESADV_1.EDI"), "UNB+UNOC:3+4012345000009:14+4399901000007:14+240115:0930+1'" +
                _Nachricht(1, heute, "4012345678901", 6).Replace("UNT+7", "LIN+2++4012345678901:EN'QTY+12:6'UNT+9") + "UNZ+1+1'");
            Umgebung.Sql($@"
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
VALUES (1, 7, 'DCC', '127.0.0.1', {Umgebung.FtpPort}, '{Umgebung.FtpBenutzer}', '{Umgebung.FtpPasswort}', 'dcc');");

            var ergebnis = new DesAdvVerarbeiter(new VerzeichnisImportierer(), new EdemVerarbeiter(),
                new DesAdvDatenVerarbeiter(new DesAdvDatenVerwalter(), new DesAdvMeldungsTextErmittler(), _Abgleicher(), new FiliImplementation()),
                new EdifactPathProvider()).VerarbeiteEdiDaten(Umgebung.Parameter);

            Assert.Equal("1 EDI-Datei(en) mit 1 Nachricht(en) eingelesen.\r\nEin Auftrag konnte nicht verarbeitet werden.\r\n", ergebnis);
            // The head gets status 5 while both positions stay at 0, since one EAN on two
            // positions cannot be tied to a single order line.
            Assert.Equal("5:0,5:0", Convert.ToString(Umgebung.Sql(
                "SELECT GROUP_CONCAT(CONCAT_WS(':', dadk_status, dadp_status) ORDER BY dadp_key_dadp) FROM dadk JOIN dadp ON dadp_key_dadk = dadk_key_dadk")));
        }

        [Fact]
        public void GleicheAb_setzt_gefunden_Menge_abweichend_und_nicht_gefunden_und_laesst_gesetzte_Status()
        {
            _Auftrag();
            // Positions 1, 2 and 4 already carry article 100, variant 1 and pos_ref 2 of the order
            // line. Position 5 starts with status 6; the others start with the default 0.
            var positionen = new List<Dadp>
            {
                new Dadp { dadp_key_dadp = 1, dadp_ean = "4012345678901", dadp_menge = 12, KeyAgru = 100, KeyAaus = 1, PosRef = 2 },
                new Dadp { dadp_key_dadp = 2, dadp_ean = "4012345678901", dadp_menge = 10, KeyAgru = 100, KeyAaus = 1, PosRef = 2 },
                new Dadp { dadp_key_dadp = 3, dadp_ean = "4000000000000", dadp_menge = 1 },
                new Dadp { dadp_key_dadp = 4, dadp_ean = "4012345678901", dadp_menge = 1, KeyAgru = 100, KeyAaus = 1, PosRef = 2, dadp_auftragsnummer_kunde = "B-9" },
                new Dadp { dadp_key_dadp = 5, dadp_ean = "4000000000000", dadp_menge = 1, dadp_status = 6 }
            };
            var desAdv = new DespatchAdvice
            {
                Kopf = new Dadk { dadk_key_dadk = 1, dadk_auftragsnummer_kunde = "B-1", dadk_gln_lieferant = "4012345000009" },
                Positionen = positionen
            };

            var fehler = _Abgleicher().GleicheAb(Umgebung.Parameter, desAdv, new FiliImplementation().HoleSortierteKurzlisteDerFilialen(Umgebung.Parameter));

            // 12 pieces match the 12 ordered (9) and 10 pieces differ (6). The unknown EAN gets 5
            // and an error, and so does position 4, whose customer order B-9 does not exist. The
            // preset 6 is kept although its EAN is unknown.
            Assert.Equal(new byte[] { 9, 6, 5, 5, 6 }, positionen.ConvertAll(p => p.dadp_status).ToArray());
            Assert.Contains("Die EAN 4000000000000 der Lieferavis Key=1 gehört zu keinem Artikel.", fehler.ToString());
            Assert.Contains("keinen Auftrag B-9", fehler.ToString());
        }

        private static DesAdvDatenAbgleicher _Abgleicher()
        {
            return new DesAdvDatenAbgleicher(new DesAdvAuftragsErmittler(), new DbSessionFactory());
        }

        internal static string _Nachricht(int nummer, string datum, string ean, int menge)
        {
            // The message has seven segments from UNH to UNT, matching UNT+7; RFF+ON:B-1 names the
            // customer order held in bkop_auftrag_edi.
            return $"UNH+{nummer}+DESADV:D:96A:UN'BGM+351+LS-{nummer}+9'DTM+17:{datum}:102'RFF+ON:B-1'LIN+1++{ean}:EN'QTY+12:{menge}'UNT+7+{nummer}'";
        }

        /// <summary>
        /// Auftrag B-1 des Lieferanten 4012345000009: 12 Stück der Größe 2 von Artikel 100/1 für
        /// Filiale 3; die zweite EAN gehört zu einem anderen Artikel. Option 3207: 10 Tage.
        /// </summary>
        internal static string _Auftrag()
        {
            // The transfer folder is stored as option 5002. The supplier GLN in lief matches the
            // sender in the UNB header and the dadk_gln_lieferant used by the direct test.
            var transfer = Umgebung.NeuesVerzeichnis();
            Umgebung.Leere("opti", "edem", "dadk", "dadp", "lief", "lein", "fili", "bkop", "bpar", "bpag", "aean");
            Umgebung.Sql($@"
INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 5002, '{transfer}'), (1, 3207, '10');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer) VALUES (1, 50, '4012345000009');
INSERT INTO fili (fili_mandant, fili_key_fili, fili_fili) VALUES (1, 3, 1);
INSERT INTO bkop (bkop_mandant, bkop_bestnr, bkop_key_lief, bkop_auftragsnr, bkop_auftrag_edi) VALUES (1, 10, 50, '10', 'B-1');
INSERT INTO bpar (bpar_mandant, bpar_bestnr, bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_liefzeit) VALUES (1, 10, 1, 100, 1, '2027-03-01');
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_liefzeit)
VALUES (1, 10, 1, 3, 2, 100, 1, 12, '2027-03-01');
INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) VALUES (1, '4012345678901', 100, 1, 2), (1, '4012345678918', 200, 1, 1);");
            return transfer;
        }
    }
}
