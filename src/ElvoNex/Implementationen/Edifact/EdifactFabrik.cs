using GlobaleDefinitionen;
using Implementationen.EDI;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Erzeugt die Datendienste des EDIFACT-Imports: die Katalogartikel der Importe (dipr). Für
    /// andere Typen liefert sie null.
    /// </summary>
    public class EdifactFabrik : IFabrik
    {
        public T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(IDiprService))
                return new DiprImplementation() as T;
            return null;
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            return Erzeuge<T>();
        }
    }
}
