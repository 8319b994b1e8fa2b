using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import.BTE
{
    /// <summary>
    /// Holt, liest ein und verarbeitet die EDI-Dateien einer Nachrichtenart von den FTP-Servern
    /// mit dem edem-Format BTE.
    /// </summary>
    public interface IBteImportierer
    {
        /// <summary>
        /// Gibt die Fehler des Laufs als Text zurück, leer, wenn alles gut ging.
        /// </summary>
        string Importiere(ServerParameter serverParameter);
    }
}
