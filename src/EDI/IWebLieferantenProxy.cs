/*
 * SucheLieferanten and HoleLieferanten have exactly the same parameters and LieferantenErgebnis
 * result, and only the method name separates them.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  public interface IWebLieferantenProxy
  {
    LieferantenErgebnis SucheLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter);
    LieferantenErgebnis HoleLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter);
  }
}
