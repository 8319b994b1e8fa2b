using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI
{
  /// <summary>
  /// Updates assortment codes from a given date.
  /// </summary>
  public interface ISortimentkennzeichenAktualisierer
  {
    /// <summary>
    /// letzteAusfuehrung steht hier für das Datum an dem diese bereits erfolgreich aktualisiert wurde,
    /// session_ts_parameter->letzeSTKZAktualisierung mit diesem Wert überschrieben werden, bei angegebenem Datum.
    /// </summary>
    /// <param name="letzteAusfuehrung">null, dann wird der Parameter nicht überschrieben</param>
    FehlerObjekt AktualisiereSontimentkennzeichen(ServerParameter serverParameter, DateTime? letzteAusfuehrung);
  }
}
