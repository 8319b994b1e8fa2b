/*
 * Importiere takes a ServerParameter and returns a BilderListenDowloadInfo.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
  public interface IArtikelbilderImportierer
  {
    BilderListenDowloadInfo Importiere(ServerParameter parameter);
  }
}
