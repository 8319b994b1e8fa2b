/*
 * Builds a list of Lein entries for one Artikel, given the ServerParameter of the call.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI.Artikelimport
{
  public interface ILieferanteneinstellungenErsteller
  {
    IList<Lein> ErzeugeLieferanteneinstellungen(ServerParameter serverParameter, Artikel artikel);
  }
}
