/*
 * Aktualisiere pairs one Auftragsposition with a reference Auftragsposition of the same alias type
 * and returns nothing.
 */
using Auftragsposition = GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragsPositionAktualisierer
  {
    void Aktualisiere(Auftragsposition position, Auftragsposition referenz);
  }
}
