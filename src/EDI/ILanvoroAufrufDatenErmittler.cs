/*
 * ErmittleDatenFuerDenAufruf returns only a bool, leaving Username, Passwort and BenutzerListe as
 * get-only members; ErmittleBenutzerFuerDieAnlage returns a LanvoroBenutzerAnlageParameter.
 */
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System.Collections.Generic;
using System.ServiceModel;

namespace Implementationen.EDI
{
  public interface ILanvoroAufrufDatenErmittler
  {
    string Username { get; }
    string Passwort { get; }
    List<Benu> BenutzerListe { get; }

    bool ErmittleDatenFuerDenAufruf(ServerParameter serverParameter);
    LanvoroBenutzerAnlageParameter ErmittleBenutzerFuerDieAnlage(ServerParameter serverParameter);
  }
}
