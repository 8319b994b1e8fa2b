using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu den FTP-Servern des Formats VEMT hoch.
    /// </summary>
    public interface IVemtVerzeichnisHochlader : IVerzeichnisHochlader
    {
    }
}
