using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Artikelverwaltung
{
    /// <summary>
    /// Erzeugt die Dienste der Artikelverwaltung, die das EDI-Modul nutzt: Lieferanten und
    /// Filialen. Für andere Typen liefert sie null.
    /// </summary>
    public class ArtikelverwaltungFabrik : IFabrik
    {
        public T Erzeuge<T>() where T : class
        {
            if (typeof(T) == typeof(ILiefService))
                return new LiefImplementation() as T;
            if (typeof(T) == typeof(IFiliService))
                return new FiliImplementation() as T;
            return null;
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            return Erzeuge<T>();
        }
    }
}
