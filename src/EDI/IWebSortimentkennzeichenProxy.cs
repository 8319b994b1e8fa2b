/*
 * Returns the StkzEan list directly for a ServerParameter and a letzterAbruf DateTime.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

using System;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IWebSortimentkennzeichenProxy
  {
    IList<StkzEan> HoleSortimentskennzeichenListe(ServerParameter serverParameter, DateTime letzterAbruf);
  }
}
