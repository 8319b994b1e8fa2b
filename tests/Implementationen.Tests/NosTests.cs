using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job T1 (NOS): die Mengenregeln der Nachbestellung (Bestand, Transfer, Leihgabe, offene
    /// Dispositionen im Zeitfenster, Auffüllen bis zum Höchstbestand, Runden auf die VPE).
    /// </summary>
    [Collection("Umgebung")]
    public class NosTests
    {
        public NosTests(Umgebung umgebung)
        {
            ElvoNex.Fabriken.BasisFabrik = () => new GlobaleDefinitionen.BasisFabrik();
        }

        [Fact]
        public void Buchungsmenge_fuellt_bis_zum_Hoechstbestand_und_zaehlt_Transfer_Leihgabe_und_offene_Dispositionen_im_Zeitfenster()
        {
            Umgebung.Leere("bpag");
            string heute = DateTime.Today.ToString("yyyy-MM-dd");
            // Offen 5 - 2 = 3 im Fenster; die Disposition in 30 Tagen liegt außerhalb.
            Umgebung.Sql(@"
INSERT INTO bpag (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref, bpag_key_agru, bpag_key_aaus, bpag_menge, bpag_eing_menge, bpag_liefzeit)
VALUES (1, 7, 1, 3, 2, 500, 1, 5, 2, DATE_ADD('" + heute + @"', INTERVAL 2 DAY)),
       (1, 8, 1, 3, 2, 500, 1, 9, 0, DATE_ADD('" + heute + "', INTERVAL 30 DAY));");
            var ermittler = new NosBuchungsMengenErmittler();
            var nose = new Nose { nose_auswahl_ist_bestand = true, nose_dispo_ist_bestand = true, nose_bestand_tage_lieferverzug = 5, nose_bestand_tage_bis_lieferung = 14 };
            Func<decimal, Abes> abes = bestand => new Abes
            {
                abes_key_agru = 500, abes_key_aaus = 1, abes_key_fili = 3, abes_pos_ref = 2, abes_m_bestand = bestand, abes_m_transfer = 1,
                abes_m_leihgabe = 4, abes_m_dispo = 1, abes_min_best = 10, abes_max_best = 20
            };

            Assert.Equal(10, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(2), nose));
            Assert.Equal(17, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(2), new Nose()));
            Assert.Equal(0, ermittler.ErmittleBuchungsMengeMit(Umgebung.Parameter, abes(10), new Nose()));
        }

        [Fact]
        public void Vpe_rundet_die_Gesamtmenge_auf_oder_ab_und_verteilt_die_Differenz_nach_Groessen()
        {
            var korrigierer = new VpeMengenInBuchungKorrigierer();
            var konditionen = new Bestellkonditionen { Vpe1 = 6 };

            Assert.Equal("5,4,3", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), konditionen, new Nose { nose_vpe_aufrunden = true })));
            Assert.Equal("2,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), konditionen, new Nose())));
            // Mit VPE 4 und 6 passen 8 und 6; ohne VPE bleibt jede Menge.
            var zweiVpe = new Bestellkonditionen { Vpe1 = 4, Vpe2 = 6 };
            Assert.Equal("4,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), zweiVpe, new Nose { nose_vpe_aufrunden = true })));
            Assert.Equal("3,2,2", _Mengen(korrigierer.KorrigiereFuer(_Buchung(3, 2, 2), new Bestellkonditionen(), new Nose())));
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

            var fehler = new Buchungen.LieferantenBestellungImplementation().FuehreBestellungDurch(Umgebung.Parameter, new List<int> { 9, 10 });

            Assert.Equal(new[] { "Auftrag 10 nicht gefunden." }, fehler.Fehlermeldungen.Select(f => f.Fehlermeldung));
            Assert.Equal("1", Convert.ToString(Umgebung.Sql("SELECT CAST(bkop_bestellt AS SIGNED) FROM bkop WHERE bkop_bestnr = 9")));
            string datei = System.IO.Directory.GetFiles(System.IO.Path.Combine(transfer, "Bestellung"), "Bestellung_9_*.xml").Single();
            var xml = System.Xml.Linq.XDocument.Load(datei);
            Assert.Equal("4011111000005", xml.Root.Element("KOPF").Element("LIEFERANT_ILN").Value);
            Assert.Equal("3/2/12/45.50", string.Join("/", xml.Root.Element("POSITIONEN").Element("POSITION").Element("MENGE").Elements().Select(e => e.Value)));
        }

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
            return string.Join(",", buchung.Positionen.OrderBy(p => p.PosRef).Select(p => p.Menge));
        }
    }
}
