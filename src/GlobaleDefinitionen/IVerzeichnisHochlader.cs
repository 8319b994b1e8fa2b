namespace GlobaleDefinitionen
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu den FTP-Servern (edem) eines Formats hoch;
    /// DateiExtension schränkt die Dateien ein (z. B. "*.xml").
    /// </summary>
    public interface IVerzeichnisHochlader
    {
        string DateiExtension { get; set; }

        void LadeVerzeichnisHoch(ServerParameter parameter, string verzeichnis);
    }
}
