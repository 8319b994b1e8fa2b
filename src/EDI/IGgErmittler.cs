/*
 * ErmittleGroessengang returns void, so Frgg and the GroessengangErmittelt flag are the members
 * that carry values; IstGgErmittlungMoeglich needs only the wgruEas string. IGgErmittlerBte adds a
 * get-only list of Frgg.
 */
using ElvoNex.GlobaleDefinitionen.WebService;

using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IGgErmittler
  {
    Frgg Frgg { get; set;}
    bool GroessengangErmittelt { get; set;}

    bool IstGgErmittlungMoeglich(string wgruEas);
    void ErmittleGroessengang(ServerParameter serverParameter, IList<string> groessen, string ggFedas, string wgruFedas, string wgruEas);
  }

  public interface IGgErmittlerBte : IGgErmittler
  {
    IList<Frgg> FrggListe { get; }
  }
}
