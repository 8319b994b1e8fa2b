using GlobaleDefinitionen;

namespace Implementationen.EDI.Ftp
{
    /// <summary>
    /// Lädt Schaufenster-Dateien mit dem gewöhnlichen FTP-Upload zum FTP-Server hoch.
    /// </summary>
    public interface IElvoNexSchaufensterDateiHochlader : IDateiHochlader
    {
    }
}
