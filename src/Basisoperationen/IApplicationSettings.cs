namespace Implementationen.Basisoperationen
{
    /// <summary>
    /// Die Einstellungen aus der Konfigurationsdatei des Programms.
    /// </summary>
    public interface IApplicationSettings
    {
        string WebCatalogUri();
    }
}
