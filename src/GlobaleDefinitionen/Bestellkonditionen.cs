using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Bestellkonditionen eines Artikels (Schlüssel von Artikel und Ausführung).
    /// </summary>
    [DataContract]
    public class Bestellkonditionen
    {
        [DataMember]
        public int KeyAgru { get; set; }

        [DataMember]
        public byte KeyAaus { get; set; }
    }
}
