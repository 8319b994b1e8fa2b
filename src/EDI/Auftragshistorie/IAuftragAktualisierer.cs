/*
 * The reference Auftrag is supplied by its own SetzeReferenz call, not as an Aktualisiere
 * argument.
 */
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragAktualisierer
  {
    void SetzeReferenz(Auftrag referenz);
    void Aktualisiere(Auftrag auftrag);
  }
}
