namespace Implementationen.Tests
{
    /// <summary>
    /// Der Ersatz des Webkatalogs (stubs/WebKatalog, WCF auf 127.0.0.1:8734 über seiner
    /// katalog.json) für die Tests einer Klasse.
    /// </summary>
    public class WebKatalogUmgebung : ErsatzUmgebung
    {
        public const int Port = 8734;

        public WebKatalogUmgebung() : base("WebKatalog", Port)
        {
        }
    }
}
