/*
 * Contract that processes one CSV record given as a string array and exposes a settable Receiver.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;

    public interface IDesAdvCsvEnvelope
    {
        string Receiver { get; set; }

        void VerarbeiteDatensatz(string[] datensatz);
    }
}
