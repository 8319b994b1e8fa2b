/*
 * The two SucheArtikel overloads search a List<IArtikelGroesse> and return a bool, differing only
 * in taking a gln string or an int keyLief.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
  public interface IArtikelSucher
  {
    bool SucheArtikel(ServerParameter serverParameter, List<IArtikelGroesse> artikelGroessen, string gln);
    bool SucheArtikel(ServerParameter serverParameter, List<IArtikelGroesse> artikelGroessen, int keyLief);
    int KeyAgru { get; }
    byte KeyAaus { get; }
  }
}
