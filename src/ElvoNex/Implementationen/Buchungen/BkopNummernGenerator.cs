/*
 * Reads the next order number per client from bkop, using the database access it was last given.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Vergibt die nächste Bestellnummer: die größte bkop_bestnr plus eins, gelesen in der
    /// Transaktion des Aufrufers.
    /// </summary>
    public class BkopNummernGenerator : ISchluesselGenerator
    {
        private IDbZugriff _DbZugriff;

        /// <summary>
        /// Starts with an access from the factory, which InitialisiereSchluesselGenerator replaces.
        /// </summary>
        public BkopNummernGenerator()
        {
            _DbZugriff = DatenzugriffFabrik.Erzeuge<IDbZugriff>();
        }

        public void InitialisiereSchluesselGenerator(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public int HoleSchluesselFuer(ServerParameter parameter)
        {
            // COALESCE makes the first number of a client without orders 1; with a highest number
            // of 4711 the result is 4712.
            return System.Convert.ToInt32(_DbZugriff.FuehreSkalarAus(
                "SELECT COALESCE(MAX(bkop_bestnr), 0) + 1 FROM dbo.bkop WHERE bkop_mandant = @Mandant FOR UPDATE",
                new[] { Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant) }));
        }
    }
}
