/*
 * Like IAuftragsAbgleicher.GleicheAb but without a ServerParameter or Ordk: only
 * positionsBuchungen, Auftragsdaten and the storniereKeineDispos flag go in.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

using GlobaleDefinitionen;

using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
  public interface IBuchungsAbgleicher
  {
    IList<IBuchung> Buchungen { get; set;}

    FehlerObjekt GleicheAb(IList<IBuchung> positionsBuchungen, Auftragsdaten auftragsdaten, bool storniereKeineDispos);
  }
}
