using ElvoNex.Datenzugriff;
using ElvoNex.Global;
using ElvoNex.GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.WebService;
using ElvoNex.Tools.Logging;
using ElvoNex.Translations;
using GlobaleDefinitionen;
using System.Data.Common;
using System.ServiceModel;

namespace Implementationen.EDI
{
  /// <summary>
  /// Finds the status of marketplace orders.
  /// </summary>
  public interface ILanvoroImplementation
  {
    /// <summary>
    /// If this fails, the error is put in Fehler.
    /// </summary>
    ErgebnisUmsatz ErmittleBestellstatus(ServerParameter serverParameter);
    FehlerObjekt Fehler { get; }
  }
}
