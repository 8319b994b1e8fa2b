/*
 * Returns StkzEan entries for a letzterAbruf DateTime wrapped in an Ergebnis, while
 * IWebSortimentkennzeichenProxy takes the same arguments and returns the bare list.
 */
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface ISortimentskennzeichenListeErmittler
  {
    Ergebnis<IList<StkzEan>> HoleSortimentskennzeichenListe(ServerParameter serverParameter, DateTime letzterAbruf);
  }
}
