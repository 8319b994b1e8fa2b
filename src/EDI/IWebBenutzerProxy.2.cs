using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  /// <summary>
  /// Creates marketplace users through the web service.
  /// </summary>
  public interface IWebBenutzerProxy
  {
    /// <summary>
    /// Returns a status for each user it was asked to create.
    /// </summary>
    List<LanvoroBenutzerStatus> LegeBenutzerFuerLanvoroAn(LanvoroBenutzerAnlageParameter benutzerParameter);
  }
}
