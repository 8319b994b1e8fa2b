/*
 * Builds an IList<Auftrag> from one Vergleichsdaten and an Auswahl; unlike
 * IAuftragshistorienErsteller, it also receives the Auswahl.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;
using Auswahl = GlobaleDefinitionen.Edi.Auftragshistorie.Auswahl;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragsdatenErsteller
  {
    IList<Auftrag> ErstelleFuer(Vergleichsdaten vergleichsdaten, Auswahl auswahl);
  }
}
