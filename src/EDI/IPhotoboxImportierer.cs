/*
 * Importiere takes only a ServerParameter and returns a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IPhotoboxImportierer
  {
    FehlerObjekt Importiere(ServerParameter parameter);
  }
}
