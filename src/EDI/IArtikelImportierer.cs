/*
 * Contract for importing a KatalogArtikel, either in full or only its EANs for an existing article
 * identified by keyAgru and keyAaus. The outcome is exposed through the read-only FehlerObjekt,
 * while Artikel and Bestellkonditionen are settable state beside HoleAktuellenArtikel.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IArtikelImportierer 
    {
        void Importiere(ServerParameter serverParameter, KatalogArtikel katalogArtikel);

        void ImportiereEanFuerVorhandenenArtikel(ServerParameter serverParameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus);

        Artikel HoleAktuellenArtikel();

        FehlerObjekt FehlerObjekt { get; }

        Artikel Artikel { get; set; }

        Bestellkonditionen Bestellkonditionen { get; set; }
    }
}
