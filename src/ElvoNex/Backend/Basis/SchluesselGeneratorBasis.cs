using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Backend.Basis
{
    /// <summary>
    /// Vergibt den nächsten Schlüssel der angegebenen Tabelle über den SchluesselGenerator dieser
    /// Tabelle.
    /// </summary>
    public class SchluesselGeneratorBasis : ISchluesselGeneratorBasis
    {
        public int HoleSchluesselFuer(ServerParameter parameter, string tabelle)
        {
            return new SchluesselGenerator(tabelle).HoleSchluesselFuer(parameter);
        }
    }
}
