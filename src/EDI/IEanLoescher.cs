/*
 * Takes keyLief, keyAgru and keyAaus, all as int, and returns a FehlerObjekt; a byte such as
 * IArtikelSucher.KeyAaus converts to int implicitly.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IEanLoescher
  {
    FehlerObjekt LoescheEanFuer(ServerParameter serverParameter, int keyLief, int keyAgru, int keyAaus);
  }
}
