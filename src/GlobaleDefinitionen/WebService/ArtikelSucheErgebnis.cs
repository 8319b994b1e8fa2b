using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Antwort einer Artikelsuche: der Kunde ist nicht zugelassen, es gibt keine Treffer,
    /// mehrere Treffer als Auswahlliste oder genau einen als Katalogartikel.
    /// </summary>
    [DataContract]
    public class ArtikelSucheErgebnis
    {
        [DataMember]
        public bool KundeNichtErlaubt { get; set; }

        [DataMember]
        public bool KeinDatenGefunden { get; set; }

        [DataMember]
        public List<AuswahlArtikel> AuswahlArtikelListe { get; set; }

        [DataMember]
        public KatalogArtikel KatalogArtikel { get; set; }
    }
}
