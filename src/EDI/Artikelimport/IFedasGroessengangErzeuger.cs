using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
  /// <summary>
  /// Creates FEDAS size runs.
  /// </summary>
  public interface IFedasGroessengangErzeuger
  {
    /// <summary>
    /// Sets the database access to use; call this before Erzeuge.
    /// </summary>
    void InitialisiereFedasGroessengangErzeuger(IDbZugriff dbZugriff);

    /// <summary>
    /// Erzeugt die Größen für einen Größengang für einen Artikel.
    /// Wenn ein Eintrag für ein Größengang mit dem angegeben FEDAS bereits vorhanden
    /// ist dann wird dieser verwendet, ansonsten wird ein neuer Eintrag erzeugt, bzw. aktualisiert.
    /// Es wird immer eine neuer Eintrag erzeugt, bzw. aktualisiert, da sich die definition eines Größengangs
    /// innerhalb eines FEDAS ändern kann.
    /// </summary>
    /// <param name="fedasGg">Das zu verwendende FEDAS für den Größengang.</param>
    FehlerObjekt Erzeuge(ServerParameter serverParameter, string fedasGg);
  }
}
