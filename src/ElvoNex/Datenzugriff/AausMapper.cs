/*
 * Writes picture names of aaus records in two ways. AktualisiereBildnamen writes only records
 * marked Geaendert and then resets their status. AktualisiereBilderFuer sets the picture name of
 * aaus 1 for a list of article numbers in one statement. Both return an empty FehlerObjekt;
 * database errors are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Artikelausführungen (aaus) und schreibt ihre Bildnamen.
    /// </summary>
    public class AausMapper : DatenMapper<Aaus>, IAausMapper
    {
        public FehlerObjekt AktualisiereBildnamen(ServerParameter parameter, IList<Aaus> ausfuehrungen)
        {
            // Only changed entries are written. Resetting the status to Unveraendert afterwards
            // keeps a repeated call from writing them again.
            foreach (var aaus in ausfuehrungen.Where(a => a.Status == ElementStatus.Geaendert))
            {
                _DbZugriff.FuehreBefehlAus(
                    "UPDATE dbo.aaus SET aaus_bild_name = @Bildname, aaus_editdat = @Editdat " +
                    "WHERE aaus_mandant = @Mandant AND aaus_key_agru = @KeyAgru AND aaus_key_aaus = @KeyAaus",
                    new[]
                    {
                        Abfragen.ErzeugeParameter("@Bildname", aaus.aaus_bild_name),
                        Abfragen.ErzeugeParameter("@Editdat", aaus.aaus_editdat),
                        Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                        Abfragen.ErzeugeParameter("@KeyAgru", aaus.aaus_key_agru),
                        Abfragen.ErzeugeParameter("@KeyAaus", aaus.aaus_key_aaus)
                    });
                aaus.Status = ElementStatus.Unveraendert;
            }
            return new FehlerObjekt();
        }

        public FehlerObjekt AktualisiereBilderFuer(ServerParameter parameter, IList<int> artikelnummern, DateTime jetzt)
        {
            // An empty list returns early, because it would otherwise produce an empty IN ()
            // clause.
            if (!artikelnummern.Any())
            {
                return new FehlerObjekt();
            }

            var werte = new List<IDataParameter>
            {
                Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                Abfragen.ErzeugeParameter("@Editdat", jetzt)
            };
            // Each article number becomes its own parameter. For example, three numbers give "IN
            // (@n0, @n1, @n2)". The Select runs on ToList, so werte is filled before the command
            // executes.
            var namen = artikelnummern.Select((nummer, i) =>
            {
                werte.Add(Abfragen.ErzeugeParameter("@n" + i, nummer));
                return "@n" + i;
            }).ToList();

            // The picture name is the article number followed by "01.JPG", so article number 12345
            // gives "1234501.JPG". Only rows with aaus_key_aaus = 1 of the client are changed.
            _DbZugriff.FuehreBefehlAus(
                "UPDATE dbo.aaus a JOIN dbo.agru g ON g.agru_mandant = a.aaus_mandant AND g.agru_key_agru = a.aaus_key_agru " +
                "SET a.aaus_bild_name = CONCAT(g.agru_artnr, '01.JPG'), a.aaus_editdat = @Editdat " +
                "WHERE a.aaus_mandant = @Mandant AND a.aaus_key_aaus = 1 AND g.agru_artnr IN (" + string.Join(", ", namen) + ")",
                werte);
            return new FehlerObjekt();
        }
    }
}
