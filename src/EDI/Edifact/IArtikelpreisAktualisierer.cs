/*
 * Unlike the booking variant, AktualisierePreise works over a list of IBuchung and a list of
 * Bestellkonditionen for one Auftragsdaten; the IDbZugriff arrives through
 * InitialisiereArtikelpreisAktualisierer, which also takes a ServerParameter.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Artikelverwaltung;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
  public interface IArtikelpreisAktualisierer
  {
    void InitialisiereArtikelpreisAktualisierer(ServerParameter serverParameter, IDbZugriff dbZugriff);
    FehlerObjekt AktualisierePreise(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen);
  }
}
