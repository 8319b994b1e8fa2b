/*
 * Takes a source KatalogArtikel and a target Artikel and returns void.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  public interface IKatalogartikelAttributeImportierer
  {
    void TrageAttributeEin(KatalogArtikel katalogArtikel, Artikel artikel);
  }
}
