/*
 * Returns two strings for one Artikeleigenschaft, a Kategorie and a Feldname, without taking a
 * ServerParameter.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IKategorieErmittlerKums
  {
    string ErmittleKategorieFuer(Artikeleigenschaft eigenschaft);
    string ErmittleFeldnameFuer(Artikeleigenschaft eigenschaft);
  }
}
