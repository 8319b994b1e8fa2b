/*
 * Tests for the EDI mappings kept in kums and fwgr and for the edex and sarz data services. The
 * Aktualisiere test takes one fixed article and a list of changed field names. It writes one kums
 * row per mapped field, but only when the article is flagged as EDI, and it updates fwgr from the
 * article's warengruppe. Option 522 suppresses the weite row. The Wandle test checks the same
 * mapping without the database. Every test empties its tables with Umgebung.Leere, seeds them with
 * Umgebung.Sql, and reads results back as joined strings or counts. Rows seeded for mandant 2 are
 * expected to stay untouched.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Job P3: die EDI-Zuordnungen (kums, fwgr) nach Artikeländerungen; Job P5: die eigenen
    /// Abfragen der Datendienste.
    /// </summary>
    [Collection("Umgebung")]
    public class EdiZuordnungTests
    {
        /// <summary>
        /// Every expected string below is built from these values: supplier 55, colour key 012 with
        /// import name Navy and own name Blau, material L1, width G, warengruppe 4711 and FEDAS
        /// 123456. Only the EDI flag varies between calls.
        /// </summary>
        private static Artikeldaten _Artikel(bool ediArtikel)
        {
            return new Artikeldaten
            {
                Grunddaten = new Agru { agru_edi_artikel = ediArtikel, agru_key_lief = 55, agru_warengrp = "4711" },
                Ausfuehrung = new Aaus { aaus_farbe = "012", aaus_matr = "L1", aaus_weite = "G" },
                Attribute = new Attr { attr_farb_bez = "Navy", attr_matr_bez = "Leather", attr_oeas = "SHOE-D", attr_weite_bez = "Wide", attr_ofedas = "123456" },
                Weitere = new ArtikelWeitereDaten { farb_bez = "Blau", matr_bez = "Glattleder", wgru_bez = "Damenschuhe", weit_bez = "Weite G" }
            };
        }

        /// <summary>
        /// Wraps each field name in an Aenderung that has only Bkor.Feldname set, which is all that
        /// the updater and the converter read here.
        /// </summary>
        private static List<Aenderung> _Aenderungen(params string[] felder)
        {
            return felder.Select(f => new Aenderung { Bkor = new AenderungsFeld { Feldname = f } }).ToList();
        }

        /// <summary>
        /// Reads every kums row, sorts by category, and joins the fields with | and the rows with
        /// ;, so that one string comparison checks content and order. A single row reads as
        /// farb|L|55|Navy|099|Alt.
        /// </summary>
        private static string _Kums()
        {
            return string.Join(";", new KumsImplementation().HoleAlle(Umgebung.Parameter)
                .OrderBy(k => k.kums_kategorie)
                .Select(k => string.Join("|", k.kums_kategorie, k.kums_imp_art, k.kums_key_dimk, k.kums_imp_bez, k.kums_wawi_key, k.kums_wawi_bez)));
        }

        [Fact]
        public void Aktualisiere_schreibt_kums_und_fwgr_fuer_EDI_Artikel_und_uebergeht_die_Weite_bei_Option_522()
        {
            Umgebung.Leere("kums", "fwgr", "opti");
            // The old farb row for supplier 55 and import name Navy, and the fwgr row 123456 to
            // 0001, are there to show whether later calls overwrite existing rows or add new ones.
            Umgebung.Sql(@"INSERT INTO kums (kums_mandant, kums_kategorie, kums_imp_art, kums_key_dimk, kums_imp_bez, kums_wawi_key, kums_wawi_bez)
                VALUES (1, 'farb', 'L', 55, 'Navy', '099', 'Alt');
                INSERT INTO fwgr (fwgr_mandant, fwgr_fedas, fwgr_warengrp) VALUES (1, '123456', '0001')");
            // bkor_menge has no mapping, so it must not add a fifth kums row.
            var aenderungen = _Aenderungen("bkor_farbe", "bkor_matr", "bkor_warengrp", "bkor_weite", "bkor_menge");

            // The non-EDI article leaves kums unchanged, as the next assert shows.
            new EdiZuordnungAusAenderungAktualisierer().Aktualisiere(Umgebung.Parameter, _Artikel(false), aenderungen);
            Assert.Equal("farb|L|55|Navy|099|Alt", _Kums());

            // This run goes through Initialisiere with a DbZugriff opened here and disposed after
            // Aktualisiere, while the other calls pass none.
            var aktualisierer = new EdiZuordnungAusAenderungAktualisierer();
            using (var dbZugriff = new DbZugriff())
            {
                aktualisierer.Initialisiere(dbZugriff);
                aktualisierer.Aktualisiere(Umgebung.Parameter, _Artikel(true), aenderungen);
            }
            // There is only one farb row, now 012|Blau, so the existing row was updated in place.
            // The wgru row takes attr_oeas as import name and agru_warengrp as key.
            Assert.Equal("farb|L|55|Navy|012|Blau;matr|L|55|Leather|L1|Glattleder;weit|L|55|Wide|G|Weite G;wgru|L|55|SHOE-D|4711|Damenschuhe", _Kums());
            // The FEDAS code 123456 now yields 4711, the article's warengruppe, instead of the
            // seeded 0001.
            Assert.Equal("4711", new FwgrImplementation().ErmittleWarengruppeFuer(Umgebung.Parameter, "123456"));

            // With option 522 present, the weite change in the next call writes no row for Extra
            // wide, while the matr change in the same call still writes Suede.
            Umgebung.Sql("INSERT INTO opti (opti_mandant, opti_nummer, opti_wert) VALUES (1, 522, 'Leisten')");
            var artikel = _Artikel(true);
            artikel.Attribute.attr_weite_bez = "Extra wide";
            artikel.Attribute.attr_matr_bez = "Suede";
            new EdiZuordnungAusAenderungAktualisierer().Aktualisiere(Umgebung.Parameter, artikel, _Aenderungen("bkor_weite", "bkor_matr"));
            Assert.Equal(0L, Umgebung.Sql("SELECT COUNT(*) FROM kums WHERE kums_imp_bez = 'Extra wide'"));
            Assert.Equal(1L, Umgebung.Sql("SELECT COUNT(*) FROM kums WHERE kums_imp_bez = 'Suede'"));
        }

        [Fact]
        public void Wandle_gibt_die_Zuordnung_jeder_Aenderung_und_null_fuer_andere_Felder()
        {
            var artikel = _Artikel(true);
            var wandler = new AenderungInEdiZuordnungWandler();

            var zuordnungen = _Aenderungen("bkor_farbe", "bkor_matr", "bkor_warengrp", "bkor_weite")
                .Select(a => wandler.Wandle(artikel, a))
                .Select(z => string.Join("|", z.Artikeleigenschaft, z.Lieferant, z.OriginalBezeichnung, z.Schluessel, z.Bezeichnung));

            // Results come back in input order. Each entry is property, supplier, import name, key
            // and own name.
            Assert.Equal(new[] { "Farbe|55|Navy|012|Blau", "Material|55|Leather|L1|Glattleder", Artikeleigenschaft.Warengruppe + "|55|SHOE-D|4711|Damenschuhe", "Weite|55|Wide|G|Weite G" }, zuordnungen);
            // A field without a mapping gives null rather than an empty mapping.
            Assert.Null(wandler.Wandle(artikel, _Aenderungen("bkor_menge")[0]));
        }

        [Fact]
        public void Datendienste_beantworten_ihre_eigenen_Abfragen()
        {
            Umgebung.Leere("edex", "sarz", "aean");
            // For bestnr 100 and supplier 55 in mandant 1 the repetitions are 1 and 2. Supplier 56
            // (7) and mandant 2 (9) must be ignored, so the next value is 3.
            Umgebung.Sql(@"INSERT INTO edex (edex_mandant, edex_bestnr, edex_key_lief, edex_wiederholung) VALUES (1, 100, 55, 1), (1, 100, 55, 2), (1, 100, 56, 7), (2, 100, 55, 9);
                INSERT INTO aean (aean_mandant, aean_ean13, aean_key_agru, aean_key_aaus, aean_pos_ref) VALUES (1, '4006381333931', 100, 2, 3);
                INSERT INTO sarz (sarz_mandant, sarz_ean) VALUES (1, '4006381333931'), (1, '4006381333948'), (2, '4006381333931')");

            var edex = new EdexImplementation();
            var naechste = edex.ErmittleNaechsteWiederholungen(Umgebung.Parameter, 100, 55);
            Assert.Equal(3, naechste.edex_wiederholung);
            // A bestnr without rows starts at 1.
            Assert.Equal(1, edex.ErmittleNaechsteWiederholungen(Umgebung.Parameter, 101, 55).edex_wiederholung);
            // Saving repetition 3 makes 3 the new maximum, so the next query gives 4.
            edex.Speichere(Umgebung.Parameter, naechste);
            Assert.Equal(4, edex.ErmittleNaechsteWiederholungen(Umgebung.Parameter, 100, 55).edex_wiederholung);

            // Before OrdneZu no sarz row has an article assigned.
            Assert.Empty(new SarzImplementation().HoleZugeordneteArtikel(Umgebung.Parameter));
            Assert.False(new SarzZuordnungsImplementation().OrdneZu(Umgebung.Parameter).HatFehler());
            // Only 4006381333931 has an aean row in mandant 1, so exactly one sarz row gets
            // article 100 and variant 2, which is stored as a byte. 4006381333948 stays
            // unassigned.
            var zugeordnet = new SarzImplementation().HoleZugeordneteArtikel(Umgebung.Parameter).Single();
            Assert.Equal(new object[] { "4006381333931", 100, (byte)2 }, new object[] { zugeordnet.sarz_ean, zugeordnet.sarz_key_agru, zugeordnet.sarz_key_aaus });
            // The mandant 2 row with the same EAN keeps a null article key.
            Assert.Equal(1L, Umgebung.Sql("SELECT COUNT(*) FROM sarz WHERE sarz_mandant = 2 AND sarz_key_agru IS NULL"));
        }
    }
}
