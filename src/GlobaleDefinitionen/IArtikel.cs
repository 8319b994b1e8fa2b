using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Teile eines Artikels, die Preis- und EAN-Logik lesen.
    /// </summary>
    public interface IArtikel
    {
        Agru Grunddaten { get; set; }
        Aaus Ausfuehrung { get; set; }
        Attr Attribute { get; set; }
        IList<Aean> AeanGroessenListe { get; set; }
        Artikelpreise Artikelpreise { get; set; }
    }
}
