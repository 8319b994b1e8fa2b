/*
 * Contract that converts an ImportArtikel into the given Artikel, returning a FehlerObjekt.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IStandardArtikelWandler 
    {
        FehlerObjekt Wandle(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel);
    }
}
