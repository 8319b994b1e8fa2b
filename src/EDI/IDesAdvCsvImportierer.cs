/*
 * ImportiereDatei takes only a file name and returns void; the DesAdvKopf and DesAdvPosition lists
 * are exposed as settable properties.
 */
using System.Collections.Generic;

using GlobaleDefinitionen;


namespace Implementationen.EDI
{
  public interface IDesAdvCsvImportierer
  {
    void ImportiereDatei(string dateiname);

    IList<DesAdvKopf> DesAdvKoepfe { get; set;}
    IList<DesAdvPosition> DesAdvPositionen { get; set;}
  }
}
