/*
 * Fluent-style contract: Setze takes a KatalogArtikel and returns an IAnbieterdatenUmsetzer, so
 * In(Artikel) can be chained after it, with ServerParameter as settable state beside them.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public interface IAnbieterdatenUmsetzer
    {
        ServerParameter ServerParameter { get; set; }
        void In(Artikel artikel);
        IAnbieterdatenUmsetzer Setze(KatalogArtikel katalogArtikel);
    }
}
