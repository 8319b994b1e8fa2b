using GlobaleDefinitionen;

namespace Implementationen.EDI.Ftp
{
    /// <summary>
    /// Lädt Schaufenster-Dateien über den Schaufenster-Upload zum FTP-Server hoch.
    /// </summary>
    public interface ISchaufensterDateiHochlader : IDateiHochlader
    {
    }
}
