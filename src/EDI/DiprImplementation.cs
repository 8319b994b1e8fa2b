using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  /// <summary>
  /// Implementationsklasse für den Zugriff auf Dipr
  /// </summary>
  public class DiprImplementation : ImplementationenBasis<Dipr, IDiprMapper>, IDiprService
  {
    /// <summary>
    /// Takes the mapper used for all database access to Dipr records.
    /// </summary>
    public DiprImplementation(IDiprMapper mapper)
      : base(mapper)
    {
    }

    /// <summary>
    /// Dieser Konstruktor wurde aus Kompatibilitätsgründen eingeführt.
    /// Er verwendet als Mapper immer den DiprMapper. Aufrufe der Implementationen
    /// ohne Parameter werden an diesen Konstruktor übergeben.
    /// </summary>
    public DiprImplementation() : base(new DiprMapper())
    {
    }
  }
}
