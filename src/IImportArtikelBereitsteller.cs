/*
 * Contract pairing HoleDatenFuer, which takes an Impk header with server parameters, with
 * HoleNaechstenArtikel, which returns one ImportArtikel per call.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface IImportArtikelBereitsteller
    {
        ImportArtikel HoleNaechstenArtikel();

        void HoleDatenFuer(ServerParameter parameter, Impk kopf);
    }
}
