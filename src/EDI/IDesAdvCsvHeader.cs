/*
 * Contract that turns one CSV record, split into a string array, into a DesAdvKopf.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public interface IDesAdvCsvHeader
    {
        DesAdvKopf VerarbeiteDatensatz(string[] datensatz);
    }
}
