/*
 * Lade takes an Edem and a target pfad and returns void.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IPhotoboxDownloader
  {
    void Lade(ServerParameter serverParameter, Edem edem, string pfad);
  }
}
