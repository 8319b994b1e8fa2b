using Implementationen;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Erzeugt die Basisdienste für Dateien und Verzeichnisse. Invoke liefert die Basisfabrik,
    /// die das Programm in ElvoNex.Fabriken gesetzt hat.
    /// </summary>
    public class BasisFabrik : IFabrik
    {
        public static IFabrik Invoke()
        {
            return ElvoNex.Fabriken.BasisFabrik();
        }

        public T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IVerzeichnisBasisOperationen))
                return new VerzeichnisBasisOperationen() as T;
            if (typeof(T) == typeof(IDateiBasisOperationen))
                return new DateiBasisOperationen() as T;
            return null;
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            return Erzeuge<T>();
        }
    }
}
