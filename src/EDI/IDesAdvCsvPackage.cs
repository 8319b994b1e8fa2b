/*
 * Exposes a PaketNummer string and an AnzahlDerPakete count beside a void handler for one split
 * record.
 */
namespace Implementationen.EDI
{
  public interface IDesAdvCsvPackage
  {
    string PaketNummer { get; set;}
    int AnzahlDerPakete { get; set;}
    void VerarbeiteDatensatz(string[] datensatz);
  }
}
