/*
 * ErmittleBestellstatus returns an ErgebnisUmsatz, while a FehlerObjekt is exposed separately
 * through the get-only Fehler property rather than as the return value.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen;
using System.Data.Common;
using System.ServiceModel;

namespace Implementationen.EDI
{
  public interface ILanvoroImplementation
  {
    ErgebnisUmsatz ErmittleBestellstatus(ServerParameter serverParameter);
    FehlerObjekt Fehler { get; }
  }
}
