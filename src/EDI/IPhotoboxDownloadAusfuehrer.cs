/*
 * Download returns only a FehlerObjekt; the file names are exposed through the get-only
 * Dateiliste.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IPhotoboxDownloadAusfuehrer
  {
    IList<string> Dateiliste { get; }

    FehlerObjekt Download(ServerParameter parameter);
  }
}
