using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Vergibt den nächsten Schlüssel einer Tabelle: die größte Spalte &lt;tabelle&gt;_key_&lt;tabelle&gt;
    /// plus eins, gelesen in der Transaktion des Aufrufers.
    /// </summary>
    public class SchluesselGenerator : ISchluesselGenerator
    {
        private readonly string _Tabelle;
        private IDbZugriff _DbZugriff;

        public SchluesselGenerator(string tabelle)
        {
            _Tabelle = tabelle;
            _DbZugriff = DatenzugriffFabrik.Erzeuge<IDbZugriff>();
        }

        public void InitialisiereSchluesselGenerator(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public int HoleSchluesselFuer(ServerParameter parameter)
        {
            var spalte = _Tabelle + "_key_" + _Tabelle;
            return System.Convert.ToInt32(_DbZugriff.FuehreSkalarAus(
                "SELECT COALESCE(MAX(" + spalte + "), 0) + 1 FROM dbo." + _Tabelle + " FOR UPDATE", null));
        }
    }
}
