
/*
 * ErstelleBuchungen takes an Ordk head with its Ordp positions, the Bestellkonditionen,
 * Auftragsdaten, one Lein and a byte rabattModell, and returns a FehlerObjekt; the settable
 * Buchungen list is the only member holding IBuchung entries.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.Artikelverwaltung;

using GlobaleDefinitionen;

using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
  public interface IBuchungsErsteller
  {
    IList<IBuchung> Buchungen { get; set;}

    FehlerObjekt ErstelleBuchungen(
      ServerParameter parameter,
      Ordk kopf,
      IList<Ordp> positionen,
      IList<Bestellkonditionen> konditionen,
      Auftragsdaten auftragsdaten,
      bool storniereKeineDispos,
      Lein lieferantenEinstellungen,
      byte rabattModell);
  }
}
