using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein gelesener Artikel mit den Angaben aus verbundenen Tabellen (Weitere).
    /// </summary>
    [DataContract]
    public class Artikeldaten : Artikel
    {
        [DataMember]
        public ArtikeldatenWeitere Weitere { get; set; }
    }
}
