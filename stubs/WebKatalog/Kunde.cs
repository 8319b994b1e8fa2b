// Stand-in for the web catalogue server: a customer allowed to call it (from katalog.json).
namespace WebKatalog
{
    /// <summary>
    /// Ein Kunde, der den Katalog nutzen darf.
    /// </summary>
    public class Kunde
    {
        public string Gln { get; set; }

        public string Nr { get; set; }
    }
}
