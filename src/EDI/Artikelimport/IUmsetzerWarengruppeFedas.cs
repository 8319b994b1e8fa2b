/*
 * Same shape as the Eas variant, but WandleFedasInWarengruppeFuer takes a fedas string and no
 * supplier key.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
  public interface IUmsetzerWarengruppeFedas
  {
    string Warengruppe { get; set;}
    string Fedas { get; set;}

    void WandleFedasInWarengruppeFuer(ServerParameter serverParameter, string fedas);
  }
}
