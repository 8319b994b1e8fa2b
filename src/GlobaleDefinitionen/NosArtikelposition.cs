using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein nachzubestellender Artikel: seine Bestandszeilen (abes) je Filiale und Größe und seine
    /// Bestellkonditionen.
    /// </summary>
    public class NosArtikelposition
    {
        public IList<Abes> Bestand { get; set; }
        public Bestellkonditionen Bestellkonditionen { get; set; }
    }
}
