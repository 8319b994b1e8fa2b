using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Basis.Backend.Interfaces
{
    /// <summary>
    /// Lädt die Schaufenster-Exportdateien eines Verzeichnisses zu jedem FTP-Server des Formats
    /// SFEXPORT hoch.
    /// </summary>
    public interface ISchaufensterArtikelVerzeichnisHochlader : IVerzeichnisHochlader
    {
    }
}
