/*
 * Fluent contract: Setze, Mit and Fuer each return an IBestellkonditionenImportierer, so a
 * KatalogArtikel, server parameters and an Artikel can be chained before In(Bestellkonditionen);
 * KeyAgru and KeyAaus are settable beside them.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IBestellkonditionenImportierer 
    {
        IBestellkonditionenImportierer Setze(KatalogArtikel eigenschaften);

        void In(Bestellkonditionen bestellkonditionen);

        IBestellkonditionenImportierer Mit(ServerParameter serverParameter);

        IBestellkonditionenImportierer Fuer(Artikel artikel);

        int KeyAgru { get; set; }

        byte KeyAaus { get; set; }
    }
}
