/*
 * Fluent contract: Setze and Fuer each return an IArtikelsortimentsImportierer, so a
 * KatalogArtikel and an Artikel can be chained before In(Bestellkonditionen).
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IArtikelsortimentsImportierer
    {
        IArtikelsortimentsImportierer Setze(KatalogArtikel katalogArtikel);

        void In(Bestellkonditionen bestellkonditionen);

        IArtikelsortimentsImportierer Fuer(Artikel aktuellerArtikel);
    }
}
