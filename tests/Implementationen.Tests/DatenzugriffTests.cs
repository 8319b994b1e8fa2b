/*
 * Checks the shared data-access layer directly against the database. It covers how filter criteria
 * become a WHERE clause limited to the mandant of Umgebung.Parameter, and how SpeichereListe and
 * Speichere act on each element's Status. It also checks how FuehreInTransaktionAus chooses
 * between commit and rollback, and how PasseSqlAn turns T-SQL functions into MariaDB ones. Each
 * test clears its tables first; rows stored under mandant 2 are expected never to show up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Die Regeln des Datenzugriffs unter allen Jobs: WHERE aus Filterkriterien mit Mandant,
    /// Speichern nach Status, Transaktionen und die Umschreibung des gegebenen T-SQL.
    /// </summary>
    [Collection("Umgebung")]
    public class DatenzugriffTests
    {
        [Fact]
        public void HoleAlleFuerFilter_verknuepft_Kriterien_mit_UND_Gruppen_mit_ODER_und_filtert_den_Mandanten()
        {
            Umgebung.Leere("edem");
            // Rows 1 to 4 belong to mandant 1. Row 5 is a VEMT row with folder 'a' like row 1 but
            // belongs to mandant 2, so it must drop out of every query.
            Umgebung.Sql(@"INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_verzeichnis) VALUES
                (1, 1, 'VEMT', 'a'), (1, 2, 'VEMT', NULL), (1, 3, 'TDSLSRPT', 'b'), (1, 4, 'SLSMON', NULL), (2, 5, 'VEMT', 'a')");
            var edem = new EdemImplementation();
            Func<List<Filterkriterium>, IEnumerable<decimal>> schluessel =
                filter => edem.HoleAlleFuerFilter(Umgebung.Parameter, filter).Select(e => e.edem_edem).OrderBy(e => e);

            // The filter reads (format = TDSLSRPT OR folder IS NULL) AND key <> 4. Rows 2 and 3
            // match; row 1 fails the group, row 4 fails the second criterion and row 5 is excluded
            // by its mandant.
            var oder = new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.Oder,
                    FilterListe = new List<Filterkriterium>
                    {
                        Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "edem_format", "TDSLSRPT"),
                        Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.IstNull, "edem_verzeichnis", null)
                    }
                },
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Ungleich, "edem_edem", 4)
            };
            // IN ('VEMT', 'SLSMON') on the field named by the Edem property expression gives rows
            // 1, 2 and 4.
            var liste = Filterkriterium.FilterkriterienFuer<Edem>(Filtertyp.StartFest, Operator.SelectIn, e => e.edem_format, new[] { "VEMT", "SLSMON" });

            Assert.Equal(new decimal[] { 2, 3 }, schluessel(oder));
            Assert.Equal(new decimal[] { 1, 2, 4 }, schluessel(liste));
            Assert.Equal(new decimal[] { 1, 2, 3, 4 }, edem.HoleAlle(Umgebung.Parameter).Select(e => e.edem_edem).OrderBy(e => e));
            // An IN over an empty list selects no row instead of being dropped from the WHERE
            // clause.
            Assert.Empty(schluessel(Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "edem_format", new string[0])));
        }

        [Fact]
        public void Speichere_fuegt_nach_Status_ein_aendert_und_loescht_ueber_den_Primaerschluessel()
        {
            Umgebung.Leere("exlo", "edem");
            var exlo = new ExloImplementation();
            var eintrag = new Exlo { exlo_exporttyp = "TdSlsRpt", exlo_dateinr = 1, Status = ElementStatus.Neu };
            // Saving Neu entries inserts them and resets their Status to Unveraendert.
            var fehler = exlo.SpeichereListe(Umgebung.Parameter, new List<Exlo> { eintrag, new Exlo { exlo_exporttyp = "TdSlsRpt", exlo_dateinr = 2, Status = ElementStatus.Neu } });

            Assert.False(fehler.HatFehler());
            Assert.Equal(ElementStatus.Unveraendert, eintrag.Status);
            Assert.Equal(2, exlo.ErmittleLetztenExport(Umgebung.Parameter, "TdSlsRpt").exlo_dateinr);
            // The expected value is read before Speichere runs, because the arguments are
            // evaluated left to right. MAX + 1 is therefore the key the next insert should report.
            Assert.Equal(Convert.ToString(Umgebung.Sql("SELECT MAX(exlo_key_exlo) + 1 FROM exlo")),
                exlo.Speichere(Umgebung.Parameter, new Exlo { exlo_exporttyp = "X", Status = ElementStatus.Neu }).EingefuegterSchluessel);
            eintrag.Status = ElementStatus.Geaendert;
            Assert.True(exlo.Speichere(Umgebung.Parameter, eintrag).HatFehler());

            var edem = new EdemImplementation();
            var erster = new Edem { edem_edem = 1, edem_format = "VEMT", Status = ElementStatus.Neu };
            var zweiter = new Edem { edem_edem = 2, edem_format = "VEMT", Status = ElementStatus.Neu };
            // edem_mandant is never set here, yet the row read back has mandant 1. The second call
            // updates row 1 and deletes row 2.
            edem.SpeichereListe(Umgebung.Parameter, new List<Edem> { erster, zweiter });
            erster.edem_format = "SLSMON";
            erster.Status = ElementStatus.Geaendert;
            zweiter.Status = ElementStatus.Geloescht;
            edem.SpeichereListe(Umgebung.Parameter, new List<Edem> { erster, zweiter });

            var rest = edem.HoleAlle(Umgebung.Parameter).Single();
            Assert.Equal(new object[] { 1m, "SLSMON", (byte)1 }, new object[] { rest.edem_edem, rest.edem_format, rest.edem_mandant });
        }

        [Fact]
        public void FuehreInTransaktionAus_bestaetigt_nur_ohne_Fehler_und_verwirft_bei_Fehler_oder_Ausnahme()
        {
            Umgebung.Leere("mans");
            var session = new DbSessionFactory().CreateSession();
            // Curried helper: fuegeEin(m)(db) inserts a mans row for mandant m through the
            // transaction's IDbZugriff.
            Func<byte, Func<IDbZugriff, int>> fuegeEin = mandant => db =>
                db.FuehreBefehlAus("INSERT INTO dbo.mans (mans_mandant, mans_ilnummer) VALUES (@m, 'x')", new[] { Abfragen.ErzeugeParameter("@m", mandant) });

            var ok = session.FuehreInTransaktionAus(db => { fuegeEin(1)(db); return new FehlerObjekt(); });
            var fehler = session.FuehreInTransaktionAus(db => { fuegeEin(2)(db); return new FehlerObjekt("abgelehnt"); });
            // Inserting mandant 3 twice makes the database raise a duplicate-key error. That error
            // comes back inside the returned FehlerObjekt instead of being thrown.
            var ausnahme = session.FuehreInTransaktionAus(db => { fuegeEin(3)(db); fuegeEin(3)(db); return new FehlerObjekt(); });

            Assert.False(ok.HatFehler());
            Assert.Equal("abgelehnt", fehler.ToString());
            Assert.Contains("Duplicate", ausnahme.ToString());
            // Only the first insert remains; the transaction that returned an error and the one
            // that threw were both rolled back.
            Assert.Equal("1", Convert.ToString(Umgebung.Sql("SELECT GROUP_CONCAT(mans_mandant) FROM mans")));
        }

        [Fact]
        public void PasseSqlAn_schreibt_ISNULL_CONVERT_und_DATEPART_fuer_MariaDB_um()
        {
            // ISNULL is matched in any letter case and with a space before its parenthesis, and
            // nested calls are rewritten as well.
            Assert.Equal("IFNULL(attr_farb_id, aaus_farbe), IFNULL(a, IFNULL(b, c))",
                DbZugriff.PasseSqlAn("ISNULL (attr_farb_id, aaus_farbe), isnull(a, ISNULL(b, c))"));
            // CONVERT(INT, x) becomes CAST(x AS SIGNED). Nested parentheses inside x stay intact,
            // and spaces around INT are allowed.
            Assert.Equal("(-1) * CAST(bkor_menge AS SIGNED), CAST(SUBSTRING(x, 1, (2)) AS SIGNED)",
                DbZugriff.PasseSqlAn("(-1) * CONVERT(INT, bkor_menge), CONVERT( INT , SUBSTRING(x, 1, (2)))"));
            Assert.Equal("EXTRACT(YEAR FROM sais_von) = @f1",
                DbZugriff.PasseSqlAn("DATEPART(YEAR, sais_von) = @f1"));
            // The same T-SQL functions also run through Umgebung.Sql: 2026 + 0 + 0 = 2026.
            Assert.Equal(2026L, Convert.ToInt64(Umgebung.Sql("SELECT DATEPART(YEAR, '2026-12-13') + CONVERT(INT, '0') + ISNULL(NULL, 0)")));
        }
    }
}
