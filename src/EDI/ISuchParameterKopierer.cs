/*
 * Produces a WsArtikelListenSuchParameter from an ArtikelListenSuchParameter.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface ISuchParameterKopierer
  {
    WsArtikelListenSuchParameter KopiereVon(ArtikelListenSuchParameter suchParameter);
  }
}
