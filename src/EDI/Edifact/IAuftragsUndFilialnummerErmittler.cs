/*
 * ErmittleAuftragsUndFilialnummer returns void, leaving the get-only Auftragsnummer and the
 * settable KeyFili as the members that expose values.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public interface IAuftragsUndFilialnummerErmittler
  {
    string Auftragsnummer { get; }
    int KeyFili { get; set;}

    void ErmittleAuftragsUndFilialnummer(ServerParameter serverParameter, string auftragsnummer);
    void Initialisiere(IDbZugriff dbZugriff);
  }
}
