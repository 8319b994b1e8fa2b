/*
 * Two ways to store a picture for an Artikel, both returning a FehlerObjekt: one from a
 * KatalogArtikel and one from raw image bytes.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  public interface IKatalogartikelBildSpeicherer
  {
    FehlerObjekt SpeichereKatalogArtikelBildAus(ServerParameter serverParameter, KatalogArtikel katalogArtikel, Artikel artikel);
    FehlerObjekt SpeichereArtikelBildAus(ServerParameter serverParameter, byte[] bild, Artikel artikel);
  }
}
