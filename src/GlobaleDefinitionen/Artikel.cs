using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Artikel mit einer Ausführung, wie ihn Import und Speichern bearbeiten: die Stammdaten
    /// (Artikeldaten) und was beim Anlegen aus Lieferant und Konditionsgruppe dazukommt.
    /// </summary>
    [DataContract]
    public class Artikel : Artikeldaten
    {
        [DataMember] public decimal? KonditionsgruppenProzent { get; set; }
        [DataMember] public List<Akek> Konditionensgruppen { get; set; }
        [DataMember] public Ambm ArtikelMindestBestellMenge { get; set; }
        [DataMember] public decimal Mindestbestellwert { get; set; }
        [DataMember] public IList<ArtikelSortiment> ArtikelSortimente { get; set; }
        [DataMember] public string ShopLangtext { get; set; }
        [DataMember] public IList<string> Marktplaetze { get; set; }
        /// <summary>Gesetzt, wenn das Speichern des Artikels Fehler ergab.</summary>
        [DataMember] public bool ArtikelnummerHatSichGeaendert { get; set; }
    }
}
