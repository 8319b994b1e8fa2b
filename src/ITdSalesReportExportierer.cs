/*
 * WCF service contract whose Exportiere operation takes server parameters and an optional last-run
 * DateTime, returning a string.
 */
using GlobaleDefinitionen;
using System;
using System.ServiceModel;
namespace Implementationen
{
    [ServiceContract]
    public interface ITdSalesReportExportierer
    {
        [OperationContract]
        string Exportiere(ServerParameter parameter, DateTime? letzteausfuehrung);
    }
}
