/*
 * Bearbeite takes a list of file names and a bildPfad and returns a FehlerObjekt.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IPhotoboxBildBearbeiter
  {
    FehlerObjekt Bearbeite(ServerParameter parameter, IList<string> dateien, string bildPfad);
  }
}
