using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  /// <summary>
  /// Ein Proxy des Webservice für die Benutzerverwaltung
  /// </summary>
  public interface IWebBenutzerProxy 
  {
    /// <summary>
    /// Legt einen möglicherweise vorhandenen Benutzer im Lanvorosystem an
    /// </summary>
    /// <param name="benutzerParameter">die BenutzerAnlageDaten</param>
    /// <returns>den AnlageStatus</returns>
    List<LanvoroBenutzerStatus> LegeBenutzerFuerLanvoroAn(LanvoroBenutzerAnlageParameter benutzerParameter);
  }
}
