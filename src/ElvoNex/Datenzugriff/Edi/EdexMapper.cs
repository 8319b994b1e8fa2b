/*
 * Builds the next edex entry for an order and supplier by reading the highest stored repeat number
 * and adding one.
 */
using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest und speichert die EDI-Übertragungen von Bestellungen (edex).
    /// </summary>
    public class EdexMapper : DatenMapper<Edex>, IEdexMapper
    {
        /// <summary>
        /// COALESCE makes the result 0 when no row exists for the client, order and supplier, so
        /// the first entry gets 1.
        /// </summary>
        private const string _SqlHoechsteWiederholung =
            "SELECT COALESCE(MAX(edex_wiederholung), 0) FROM dbo.edex WHERE edex_mandant = @Mandant AND edex_bestnr = @BestNr AND edex_key_lief = @KeyLief";

        public Edex ErmittleNaechsteWiederholungen(ServerParameter parameter, int bestNr, int keyLief)
        {
            var hoechste = _DbZugriff.FuehreSkalarAus(_SqlHoechsteWiederholung, new[]
            {
                Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                Abfragen.ErzeugeParameter("@BestNr", bestNr),
                Abfragen.ErzeugeParameter("@KeyLief", keyLief)
            });
            // The entry is only built and marked Neu, and storing it is left to the caller. With
            // stored repeats 1 and 2, the result carries 3.
            return new Edex
            {
                edex_mandant = parameter.Mandant,
                edex_bestnr = bestNr,
                edex_key_lief = keyLief,
                edex_wiederholung = Convert.ToInt32(hoechste) + 1,
                Status = ElementStatus.Neu
            };
        }
    }
}
