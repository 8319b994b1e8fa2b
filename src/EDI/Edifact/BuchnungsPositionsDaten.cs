/*
 * Mutable value type bundling the fields for one booking position; as a struct, it is copied
 * whenever it is passed by value, as to IBuchungDispoPlusPositionErsteller.ErstelleFuer.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public struct BuchnungsPositionsDaten
  {
    public PreisPosition Preise;
    public int KeyFili;
    public int KeyFiliLieferung;
    public int Menge;
    public byte PosRef;
    /// <summary>
    /// Both EK prices are nullable, so a missing price stays distinct from zero.
    /// </summary>
    public decimal? EkNetto;
    public decimal? EkBrutto;
    public byte OrdpStatus;
  }
}
