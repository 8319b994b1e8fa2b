/*
 * Two methods with identical parameters (fedasGg, Artikel, keyLief), SpeichereAeanListe and
 * SpeichereOderAktualisiereAeanListe, both returning a FehlerObjekt.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public interface IAeanAktualisierer
  {
    FehlerObjekt SpeichereAeanListe(ServerParameter serverParameter, string fedasGg, Artikel artikel, int keyLief);
    FehlerObjekt SpeichereOderAktualisiereAeanListe(ServerParameter serverParameter, string fedasGg, Artikel artikel, int keyLief);
  }
}
