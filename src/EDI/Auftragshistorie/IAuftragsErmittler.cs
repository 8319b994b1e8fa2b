/*
 * Returns a list of Auftrag entries for an Auswahl; the using aliases bind Auftrag and Auswahl to
 * the Auftragshistorie types, not other classes of those names.
 */
using Auswahl = GlobaleDefinitionen.Edi.Auftragshistorie.Auswahl;
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragsErmittler
  {
    IList<Auftrag> ErmittleAuftraegeFuer(ServerParameter parameter, Auswahl auswahl);
  }
}
