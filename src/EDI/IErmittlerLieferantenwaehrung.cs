
/*
 * Returns a string for one keyLief, named as the Lieferantenwaehrung.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IErmittlerLieferantenwaehrung
  {
    string ErmittleLieferantenwaehrungFuer(ServerParameter serverParameter, int keyLief);
  }
}
