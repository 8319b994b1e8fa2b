/*
 * Has the same HoleDaten signature as the mapper, but without the IDatenMapper base.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface ITdSalesReportExportArtikelService
  {
    IList<TdSalesReportExportArtikel> HoleDaten(ServerParameter serverParameter, int bkorNummer);
  }
}
