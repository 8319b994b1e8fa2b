using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zum FTP-Server des Formats TDSLSRPT hoch.
    /// </summary>
    public interface ITdVerzeichnisHochlader
    {
        string DateiExtension { get; set; }

        void LadeVerzeichnisHoch(ServerParameter parameter, string verzeichnis);
    }
}
