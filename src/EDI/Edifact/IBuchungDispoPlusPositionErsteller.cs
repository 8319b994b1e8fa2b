/*
 * Maps one BuchnungsPositionsDaten struct, passed by value, to a BuchungDispoPlusPosition.
 */
using ElvoNex.Datenzugriff;

using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public interface IBuchungDispoPlusPositionErsteller
  {
    BuchungDispoPlusPosition ErstelleFuer(BuchnungsPositionsDaten positionsDaten);
  }
}
