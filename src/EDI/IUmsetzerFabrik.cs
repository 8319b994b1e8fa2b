/*
 * Yields an IUmsetzer closed over Artikel for one Artikeleigenschaft.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IUmsetzerFabrik
  {
    IUmsetzer<Artikel> Erzeuge(Artikeleigenschaft eigenschaft);
  }
}
