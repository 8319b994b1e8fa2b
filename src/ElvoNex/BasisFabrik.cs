using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex
{
    /// <summary>
    /// Erzeugt die Basisdienste für Dateien und Verzeichnisse.
    /// </summary>
    public class BasisFabrik : IFabrik
    {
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
