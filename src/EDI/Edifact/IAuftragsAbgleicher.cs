
/*
 * GleicheAb takes an Ordk head, the Auftragsdaten, a list of IBuchung and a storniereKeineDispos
 * flag and returns a FehlerObjekt, next to a settable Buchungen list of the same type. IDbZugriff
 * appears only in Initialisiere and in the IFabrik-derived factory's InitialisiereFabrik.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.Artikelverwaltung;

using GlobaleDefinitionen;



using System.Collections.Generic;

using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen.EDI.Edifact
{
  public interface IAuftragsAbgleicher
  {
    IList<IBuchung> Buchungen { get; set; }

    FehlerObjekt GleicheAb(
      ServerParameter parameter,
      Auftragsdaten auftragsdaten,
      Ordk kopf,
      IList<IBuchung> buchungen,
      bool storniereKeineDispos);

    void Initialisiere(IDbZugriff dbZugriff);
  }

  public interface IAuftragsAbgleicherFabrik : IFabrik
  {
    void InitialisiereFabrik(IDbZugriff dbZugriff);
  }

}
