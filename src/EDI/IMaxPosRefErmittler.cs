/*
 * Returns a byte maximum PosRef for a gg string.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IMaxPosRefErmittler
  {
    byte ErmittleMaxPosRefFuer(ServerParameter serverParameter, string gg);
  }
}
