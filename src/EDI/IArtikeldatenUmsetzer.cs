/*
 * Contract whose SetzeDatenUmFuer takes server parameters and a KatalogArtikel, with a settable
 * Artikel exposed beside it.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public interface IArtikeldatenUmsetzer
    {
        Artikel Artikel { get; set; }
        void SetzeDatenUmFuer(ServerParameter serverParameter, KatalogArtikel katalogArtikel);
    }
}
