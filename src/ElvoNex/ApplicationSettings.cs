using System.Configuration;
using Implementationen.Basisoperationen;

namespace ElvoNex
{
    /// <summary>
    /// Liest die Einstellungen aus appSettings der Konfigurationsdatei des Programms.
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        public string WebCatalogUri()
        {
            return ConfigurationManager.AppSettings["WebCatalogUri"];
        }
    }
}
