/*
 * Aktualisiere takes a list of PreisPosition, one IBuchungDispoPlus and one Bestellkonditionen and
 * returns a FehlerObjekt; IDbZugriff appears only as the Initialisiere parameter.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Edifact
{
  public interface IArtikelPreisAktualisiererFuerBuchung
  {
    FehlerObjekt Aktualisiere(ServerParameter serverParameter, IList<PreisPosition> preise, IBuchungDispoPlus buchung, Bestellkonditionen kondition);
    void Initialisiere(ServerParameter serverParameter, IDbZugriff dbZugriff);
  }
}
