/*
 * Tests the converters that turn imported catalog values into article data.
 * EigenschaftsErmittlerKums looks up an own key in kums by import name for one supplier. It tries
 * the exact name first, then a name that starts with the given text, and returns an empty string
 * when nothing fits. UmsetzerSortimentskennzeichen finds a stkz entry by code or creates it with
 * the next key. UmsetzerBestellkonditionen collects several values through chained Setze calls and
 * writes them with In. Each value is taken from Bezeichnung or Id depending on the property.
 */
using System;
using GlobaleDefinitionen;
using Implementationen.EDI;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Regeln der Eigenschaftsumsetzer beim Katalogimport (W6): Umsetzung importierter
    /// Bezeichnungen über kums, Anlage fehlender Sortimentskennzeichen, Bestellkonditionen.
    /// </summary>
    [Collection("Umgebung")]
    public class EigenschaftsUmsetzerTests
    {
        private static Umsetzungseigenschaft _Eigenschaft(Artikeleigenschaft eigenschaft, string id, string bezeichnung)
        {
            return new Umsetzungseigenschaft { Eigenschaft = eigenschaft, Id = id, Bezeichnung = bezeichnung };
        }

        [Fact]
        public void Kums_findet_den_Schluessel_exakt_dann_ueber_den_Anfang_und_sonst_leer()
        {
            Umgebung.Leere("kums");
            // Two colours belong to supplier 7. Gruen exists only for supplier 0, which tests that
            // the lookup does not fall back to another supplier.
            Umgebung.Sql("INSERT INTO kums (kums_mandant, kums_kategorie, kums_imp_art, kums_key_dimk, kums_imp_bez, kums_wawi_key) VALUES " +
                         "(1, 'farb', 'L', '7', 'Rot', '100'), (1, 'farb', 'L', '7', 'Blau 12', '200'), (1, 'farb', 'L', '0', 'Gruen', '300')");
            var ermittler = new EigenschaftsErmittlerKums();

            Assert.Equal("100", ermittler.ErmittleSchluesselUeberBezeichnungFuer(Umgebung.Parameter, _Eigenschaft(Artikeleigenschaft.Farbe, null, "Rot"), 7));
            // Blau has no exact match, so the row Blau 12 is found by its start. Farbbezeichnung
            // looks in the same farb category as Farbe.
            Assert.Equal("200", ermittler.ErmittleSchluesselUeberBezeichnungFuer(Umgebung.Parameter, _Eigenschaft(Artikeleigenschaft.Farbbezeichnung, null, "Blau"), 7));
            // Gruen exists only under supplier 0, so supplier 7 gets an empty string, not null.
            Assert.Equal(string.Empty, ermittler.ErmittleSchluesselUeberBezeichnungFuer(Umgebung.Parameter, _Eigenschaft(Artikeleigenschaft.Farbe, null, "Gruen"), 7));
            // An empty Id yields an empty string as well.
            Assert.Equal(string.Empty, ermittler.ErmittleSchluesselUeberIdFuer(Umgebung.Parameter, _Eigenschaft(Artikeleigenschaft.Farbe, "", "Rot"), 7));
        }

        [Fact]
        public void Sortimentskennzeichen_wird_gefunden_oder_neu_angelegt()
        {
            Umgebung.Leere("stkz");
            Umgebung.Sql("INSERT INTO stkz (stkz_mandant, stkz_key_stkz, stkz_stkz, stkz_bez) VALUES (1, 4, 'NOS', 'Dauersortiment')");
            var artikel = new Artikel { Grunddaten = new Agru(), Ausfuehrung = new Aaus(), Attribute = new Attr() };

            // ServerParameter must be set before Setze, since the converter reads and writes stkz
            // through it.
            var umsetzer = new UmsetzerSortimentskennzeichen { ServerParameter = Umgebung.Parameter };
            umsetzer.Setze(_Eigenschaft(Artikeleigenschaft.SortimentskennzeichenKonfektion, "NOS", null)).In(artikel);
            Assert.Equal(4, artikel.Attribute.attr_key_stkz);

            umsetzer = new UmsetzerSortimentskennzeichen { ServerParameter = Umgebung.Parameter };
            umsetzer.Setze(_Eigenschaft(Artikeleigenschaft.SortimentskennzeichenKonfektion, "SAIS", null)).In(artikel);
            // SAIS is unknown, so it is created with key 5, one above the highest existing key 4.
            // Because no Bezeichnung is given, its code is also stored as its name.
            Assert.Equal(5, artikel.Attribute.attr_key_stkz);
            Assert.Equal("SAIS", Umgebung.Sql("SELECT stkz_bez FROM stkz WHERE stkz_key_stkz = 5"));
        }

        [Fact]
        public void Bestellkonditionen_nehmen_Vpe_und_Mindestmenge_aus_der_Bezeichnung_und_den_Termin_aus_der_Id()
        {
            // Vpe2 starts at 9 to show that an empty Bezeichnung leaves the value unchanged.
            var konditionen = new Bestellkonditionen { Vpe2 = 9 };
            var umsetzer = new UmsetzerBestellkonditionen { ServerParameter = Umgebung.Parameter };
            // Vpe values and the minimum quantity come from Bezeichnung. Vpe3 has a null Id and
            // ends at 0 despite its value 4. The order deadline is parsed from the Id 2031-03-15
            // and written to LetzteBestellungBis, while its Bezeichnung is ignored.
            umsetzer.Setze(_Eigenschaft(Artikeleigenschaft.Vpe1, "x", "6"))
                    .Setze(_Eigenschaft(Artikeleigenschaft.Vpe2, "x", ""))
                    .Setze(_Eigenschaft(Artikeleigenschaft.Mindestbestellmenge, "x", "12"))
                    .Setze(_Eigenschaft(Artikeleigenschaft.Vpe3, null, "4"))
                    .Setze(_Eigenschaft(Artikeleigenschaft.LetzteBestellungVon, "2031-03-15", "ignoriert"))
                    .In(konditionen);

            Assert.Equal(6m, konditionen.Vpe1);
            Assert.Equal(9m, konditionen.Vpe2);
            Assert.Equal(0m, konditionen.Vpe3);
            Assert.Equal(12m, konditionen.Mindestbestellmenge);
            Assert.Equal(new DateTime(2031, 3, 15), konditionen.LetzteBestellungBis);
            // A null target throws ArgumentNullException even before ServerParameter is set.
            Assert.Throws<ArgumentNullException>(() => new UmsetzerBestellkonditionen().In(null));
        }
    }
}
