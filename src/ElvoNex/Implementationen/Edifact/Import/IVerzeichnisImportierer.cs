using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Liest die EDI-Dateien eines Ordners der Transferverzeichnisse in die Datenbank ein.
    /// </summary>
    public interface IVerzeichnisImportierer
    {
        /// <summary>
        /// Der Transferpfad (Option 5002 + Import\Edi), unter dem die Verzeichnisse der FTP-Server
        /// liegen.
        /// </summary>
        string TransferPfad { get; set; }

        /// <summary>
        /// Der Unterordner je FTP-Server (OrdRsp\, DesAdv\, Invoic\).
        /// </summary>
        string Ordner { get; set; }

        /// <summary>
        /// Liest jede Datei, die die Maske trifft; eingelesene Dateien kommen nach Old, fehlerhafte
        /// bleiben liegen und werden gemeldet.
        /// </summary>
        FehlerObjekt Importiere(ServerParameter serverParameter, string maske, Tasks task);

        /// <summary>
        /// Wie viele Dateien und Nachrichten der letzte Lauf eingelesen hat.
        /// </summary>
        string ErmittleMeldungsText();
    }
}
