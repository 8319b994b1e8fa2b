using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  /// <summary>
  /// Implementationsklasse für den Zugriff auf Desp
  /// </summary>
  public class DespImplementation : ImplementationenBasis<Desp, IDespMapper>, IDespService
  {
    /// <summary>
    /// Takes the mapper used for all database access to Desp records.
    /// </summary>
    public DespImplementation(IDespMapper mapper)
      : base(mapper)
    {
    }

    /// <summary>
    /// Dieser Konstruktor wurde aus Kompatibilitätsgründen eingeführt.
    /// Er verwendet als Mapper immer den DespMapper. Aufrufe der Implementationen
    /// ohne Parameter werden an diesen Konstruktor übergeben.
    /// </summary>
    public DespImplementation() : base(new DespMapper())
    {
    }
  }
}
