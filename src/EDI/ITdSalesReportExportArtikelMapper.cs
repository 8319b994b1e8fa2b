/*
 * Extends IDatenMapper for TdSalesReportExportArtikel with HoleDaten by bkorNummer, the same
 * signature as the service interface.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface ITdSalesReportExportArtikelMapper : IDatenMapper<TdSalesReportExportArtikel>
  {
    IList<TdSalesReportExportArtikel> HoleDaten(ServerParameter serverParameter, int bkorNummer);
  }
}
