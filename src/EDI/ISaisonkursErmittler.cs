using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Basis;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  /// <summary>
  /// Gets the exchange rates for a season.
  /// </summary>
  public interface ISaisonkursErmittler
  {
    /// <summary>
    /// Sets the database access to use; call this before HoleKurseFuer.
    /// </summary>
    void InitialisiereDbZugriff(IDbZugriff dbZugriff);
    /// <summary>
    /// kümmert sich darum das die kurse in richtiger Reihenfolge sind
    /// anschliessen kümmert er sich alle nicht vorhandenen Kurse zu holen
    /// und als 1:1 Kurs zu setzen.
    ///
    /// Reihenfolge:
    /// Hausheitlich 1
    /// Saison 2
    /// </summary>
    IList<Kurs> HoleKurseFuer(ServerParameter parameter, IList<string> waehrungen, int keySaison);
  }
}
