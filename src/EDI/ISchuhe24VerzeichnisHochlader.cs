using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu den FTP-Servern des Formats S24EXPORT hoch.
    /// </summary>
    public interface ISchuhe24VerzeichnisHochlader : IVerzeichnisHochlader
    {
    }
}
