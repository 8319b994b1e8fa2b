/*
 * Declared in GlobaleDefinitionen rather than Implementationen.EDI, it maps an ean string to a
 * byte PosRef.
 */
namespace GlobaleDefinitionen
{
  public interface IEanInPosRefWandler
  {
    byte ErmittlePosRefFuer(string ean);
  }
}
