/*
 * FuegeHinzu takes one split record and returns void; its other members are the settable Dateiname
 * and the DesAdvKopf and DesAdvPosition lists.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IDesAdvCsvVerarbeiter
  {
    string Dateiname { get; set;}
    void FuegeHinzu(string[] elemente);

    IList<DesAdvKopf> DesAdvKoepfe { get; set;}
    IList<DesAdvPosition> DesAdvPositionen { get; set;}
  }
}
