/*
 * Turns one already split record, given as a string array, into a DesAdvPosition.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IDesAdvCsvLine
  {
    DesAdvPosition VerarbeiteDatensatz(string[] datensatz);
  }
}
