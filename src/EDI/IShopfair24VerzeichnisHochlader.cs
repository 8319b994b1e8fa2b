using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu den FTP-Servern des Formats SF24EXPORT hoch.
    /// </summary>
    public interface IShopfair24VerzeichnisHochlader : IVerzeichnisHochlader
    {
    }
}
