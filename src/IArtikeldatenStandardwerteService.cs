using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt einen neuen Artikel mit seinen Standardwerten.
    /// </summary>
    public interface IArtikeldatenStandardwerteService
    {
        Artikel ErzeugeArtikel(ServerParameter serverParameter);
    }
}
