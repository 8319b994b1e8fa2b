/*
 * LegeBenutzerAn returns a bool, and the get-only Logeintrag string is the only other member.
 */
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;
using System.ServiceModel;

namespace Implementationen.EDI
{
  public interface ILanvoroAnlageImplementation
  {
    bool LegeBenutzerAn(ServerParameter serverParameter);
    string Logeintrag { get; }
  }
}
