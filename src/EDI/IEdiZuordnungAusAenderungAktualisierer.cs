using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  /// <summary>
  /// Hält die EDI-Zuordnungen (kums, fwgr) eines EDI-Artikels nach seinen Änderungen aktuell.
  /// </summary>
  public interface IEdiZuordnungAusAenderungAktualisierer
  {
    /// <summary>
    /// Optional: die Datenbankverbindung (Transaktion) des Aufrufers.
    /// </summary>
    void Initialisiere(IDbZugriff dbZugriff);

    /// <summary>
    /// Schreibt für jede Änderung des Artikels die passende Zuordnung.
    /// </summary>
    void Aktualisiere(ServerParameter parameter, Artikeldaten artikel, IList<Aenderung> aenderungen);
  }
}
