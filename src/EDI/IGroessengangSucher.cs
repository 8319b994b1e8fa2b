/*
 * Suche takes the same size list and three group strings as IGgErmittler.ErmittleGroessengang but
 * returns a string; a GgErmittlerTyp is set through Typ, and WurdeEinGroessengangErmittelt reports
 * a bool.
 */
using ElvoNex.GlobaleDefinitionen.WebService;

using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IGroessengangSucher
  {
    GgErmittlerTyp Typ { get; set;}

    bool WurdeEinGroessengangErmittelt();
    string Suche(ServerParameter serverParameter, IList<string> artikelgroessen, string ggFedas, string wgruFedas, string wgruEas);
  }
}
