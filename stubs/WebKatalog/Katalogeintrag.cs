// Stand-in for the web catalogue server: one catalogue article with its keys (from katalog.json).
using System;
using System.Linq;
using GlobaleDefinitionen.WebService;

namespace WebKatalog
{
    /// <summary>
    /// Ein Artikel des Katalogs mit seinen Schlüsseln und Verwaltungsangaben.
    /// </summary>
    public class Katalogeintrag
    {
        public int ArtikelKey { get; set; }

        public int KatalogKey { get; set; }

        public bool NosFaehig { get; set; }

        public DateTime Geaendert { get; set; }

        public string Sortimentskennzeichen { get; set; }

        public string BildDatei { get; set; }

        public KatalogArtikel Artikel { get; set; }

        public bool HatEan(string ean)
        {
            var gesucht = (ean ?? string.Empty).TrimStart('0');
            return Artikel.Groessen != null && Artikel.Groessen.Any(g => (g.Ean ?? string.Empty).TrimStart('0') == gesucht);
        }
    }
}
