using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Artikel, wie die Artikelverwaltung ihn bearbeitet: der Artikel mit seinen Tabellen und
    /// dazu die Bezeichnungen seiner Schlüssel aus den Stammdaten (Weitere).
    /// </summary>
    [DataContract]
    public class Artikeldaten : Artikel
    {
        [DataMember] public WeitereArtikeldaten Weitere { get; set; }
    }
}
