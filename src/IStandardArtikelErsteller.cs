/*
 * Contract that creates a standard article from an ImportArtikel under server parameters.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IStandardArtikelErsteller 
    {
        void ErstelleAus(ServerParameter serverParameter, ImportArtikel importArtikel);
    }
}
