using GlobaleDefinitionen;
using System;
namespace Implementationen
{
    /// <summary>
    /// letzteausfuehrung is nullable for the case where no run has been recorded yet.
    /// </summary>
    public interface ITdSalesReportExportierer
    {
        string Exportiere(ServerParameter parameter, DateTime? letzteausfuehrung);
    }
}
