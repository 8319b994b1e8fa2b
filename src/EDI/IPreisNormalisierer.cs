using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  /// <summary>
  /// Aligns price lists to the article's size positions.
  /// </summary>
  public interface IPreisNormalisierer
  {
    /// <summary>
    /// Gleicht die Reihenfolge der Preise ab, 
    /// stellt sicher, dass die Preise ab der mit der Größe verknüpften Position aufgeführt sind, 
    /// und das die Listen der Preise für PELs und Aufschläge gleich groß und in der Position ausgerichtet sind.
    /// </summary>
    /// <param name="preise">Die zu bearbeitenden Preise.</param>
    /// <param name="maxPosRef">Die Gesamtgrößen des Artikels</param>
    void NormalisierePreiseIn(Artikelpreise preise, byte maxPosRef);
  }
}
