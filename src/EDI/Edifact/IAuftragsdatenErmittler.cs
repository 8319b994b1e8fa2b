/*
 * ErmittleAuftragsdaten returns only a FehlerObjekt; the Auftragsdaten are read from the get-only
 * Auftrag property, beside the read-only IstAuftragNeu and the settable NeuenAuftragAnlegen flag.
 * keyVert is nullable, so null can be passed for it.
 */
using ElvoNex.Datenzugriff;

using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public interface IAuftragsdatenErmittler
  {
    Auftragsdaten Auftrag { get; }
    bool IstAuftragNeu { get; }
    bool NeuenAuftragAnlegen { get; set;}

    void InitialisiereAuftragsdatenErmittler(IDbZugriff dbZugriff);

    FehlerObjekt ErmittleAuftragsdaten(
      ServerParameter serverParameter,
      string haendlerAuftragsnummer,
      string auftragsnummerLieferant,
      string glnLieferant,
      int? keyVert);

    void AktualisiereAuftrag(ServerParameter serverParameter, Ordk ordk, string hinweis);
  }
}
