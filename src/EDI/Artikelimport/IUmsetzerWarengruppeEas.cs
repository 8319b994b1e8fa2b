/*
 * Exposes settable Warengruppe and Eas strings beside a void conversion method that takes an eas
 * string and a KeyLief.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
  public interface IUmsetzerWarengruppeEas
  {
    string Warengruppe { get; set;}
    string Eas { get; set;}

    void WandleEasInWarengruppeFuer(ServerParameter serverParameter, string eas, int KeyLief);
  }
}
