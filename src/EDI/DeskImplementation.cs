using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;


namespace Implementationen.EDI
{
  /// <summary>
  /// Implementationsklasse für den Zugriff auf Desk
  /// </summary>
  public class DeskImplementation : ImplementationenBasis<Desk, IDeskMapper>, IDeskService
  {
    /// <summary>
    /// Takes the mapper used for all database access to Desk records.
    /// </summary>
    public DeskImplementation(IDeskMapper mapper)
      : base(mapper)
    {
    }

    /// <summary>
    /// Dieser Konstruktor wurde aus Kompatibilitätsgründen eingeführt.
    /// Er verwendet als Mapper immer den DeskMapper. Aufrufe der Implementationen
    /// ohne Parameter werden an diesen Konstruktor übergeben.
    /// </summary>
    public DeskImplementation() : base(new DeskMapper())
    {
    }
  }
}
