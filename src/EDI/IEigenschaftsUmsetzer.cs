/*
 * Artikel and ServerParameter are settable properties rather than method arguments; SetzeUm
 * returns void, while Setze returns the interface itself so calls can be chained. Eigenschaften is
 * a get-only list.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IEigenschaftsUmsetzer
  {
    Artikel Artikel { get; set;}
    ServerParameter ServerParameter { get; set;}
    IList<Umsetzungseigenschaft> Eigenschaften { get; }

    void SetzeUm(Umsetzungseigenschaft eigenschaft);
    IEigenschaftsUmsetzer Setze(Umsetzungseigenschaft eigenschaft);
  }
}
