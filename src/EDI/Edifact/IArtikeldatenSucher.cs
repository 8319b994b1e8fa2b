/*
 * SucheFuer takes an ordpEan string and answers with an
 * AuswahlArtikelListeOderKonditionenAntwortNachricht.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen.EDI.Edifact
{
  public interface IArtikeldatenSucher
  {
    AuswahlArtikelListeOderKonditionenAntwortNachricht SucheFuer(ServerParameter serverParameter, string ordpEan);
  }
}
