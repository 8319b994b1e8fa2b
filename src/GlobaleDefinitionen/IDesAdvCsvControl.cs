/*
 * Contract that processes one CSV record and exposes a settable article count and total quantity.
 */
namespace GlobaleDefinitionen
{
    public interface IDesAdvCsvControl
    {
        int ArtikelAnzahl { get; set; }
        int GesamtMenge { get; set; }
        void VerarbeiteDatensatz(string[] datensatz);
    }
}
