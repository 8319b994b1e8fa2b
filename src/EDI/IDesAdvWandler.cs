/*
 * Takes separate DesAdvKopf and DesAdvPosition lists and returns a list of DesAdv.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IDesAdvWandler
  {
    IList<DesAdv> WandleImportdaten(IList<DesAdvKopf> listeDesAdvKopf, IList<DesAdvPosition> listeDesAdvPosition);
  }
}
