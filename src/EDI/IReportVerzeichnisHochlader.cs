using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu den FTP-Servern des Formats SLSMON hoch.
    /// </summary>
    public interface IReportVerzeichnisHochlader : IVerzeichnisHochlader
    {
    }
}
