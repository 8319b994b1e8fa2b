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
            return null;
        }
    }
}
