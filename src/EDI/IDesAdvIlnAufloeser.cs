/*
 * Works on one DesAdv for a given IlnTyp and returns nothing.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IDesAdvIlnAufloeser
  {
    void IlnAufloesenUndSchluesselEintragen(ServerParameter parameter, IlnTyp ilnTyp, DesAdv desAdv);
  }
}
