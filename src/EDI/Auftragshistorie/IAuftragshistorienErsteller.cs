/*
 * Turns one Vergleichsdaten into an IList<Auftrag>, taking neither a ServerParameter nor an
 * Auswahl.
 */
using System.Collections.Generic;
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragshistorienErsteller
  {
    IList<Auftrag> ErstelleFuer(Vergleichsdaten vergleichsdaten);
  }
}
