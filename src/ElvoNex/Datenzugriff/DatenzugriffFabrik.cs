/*
 * Returns a new DbZugriff when asked for IDbZugriff and null for any other type; each call creates
 * a fresh instance.
 */
namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Erzeugt den Datenbankzugriff.
    /// </summary>
    public static class DatenzugriffFabrik
    {
        public static T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IDbZugriff))
                return new DbZugriff() as T;
            return null;
        }
    }
}
