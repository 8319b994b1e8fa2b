/*
 * Both methods take the same ServerParameter and DesAdv importdaten and return void: one handles
 * missing keys, the other handles keys for ILNs.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IDesAdvVervollstaendiger
  {
    void TrageFehlendeSchluesselEin(ServerParameter parameter, DesAdv importdaten);
    void TrageSchluesselFuerIlnsEin(ServerParameter parameter, DesAdv importdaten);
  }
}
