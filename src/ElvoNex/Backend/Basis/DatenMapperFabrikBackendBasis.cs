/*
 * Type switch that returns a new instance for the two supported interfaces and null for any other
 * requested type, so callers must check the result for null.
 */
namespace ElvoNex.Backend.Basis
{
    /// <summary>
    /// Erzeugt die Datenzugriffsteile der Basis (Schlüsselvergabe).
    /// </summary>
    public static class DatenMapperFabrikBackendBasis
    {
        public static T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(ISchluesselGeneratorBasis))
                return new SchluesselGeneratorBasis() as T;
            if (typeof(T) == typeof(Datenzugriff.IOptiMapper))
                return new Datenzugriff.OptiMapper() as T;
            return null;
        }
    }
}
