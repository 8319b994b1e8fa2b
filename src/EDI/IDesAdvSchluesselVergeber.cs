/*
 * Takes a DesAdv and returns a DesAdv, which is not promised to be the same instance.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IDesAdvSchluesselVergeber
  {
    DesAdv TrageGueltigeSchluesselwerteEin(ServerParameter parameter, DesAdv desAdv);
  }
}
