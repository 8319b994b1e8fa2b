using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert einen Artikel mit allen seinen Teilen.
    /// </summary>
    public interface IArtikeldatenService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, Artikel artikel);
    }
}
