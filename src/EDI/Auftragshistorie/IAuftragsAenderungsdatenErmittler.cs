/*
 * Only HoleFuer takes a ServerParameter and all bestellnummern; the other two take one bestellnr,
 * returning an Ordk or a list of Ordc.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragsAenderungsdatenErmittler
  {
    FehlerObjekt HoleFuer(ServerParameter serverParameter, IList<int> bestellnummern);
    Ordk HoleBestaetigung(int bestellnr);
    IList<Ordc> HoleAenderungen(int bestellnr);
  }
}
