using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine EAN eines Artikels zur Anzeige, mit ihrer Positionsreferenz und der Größe aus dem
    /// Größengang.
    /// </summary>
    [DataContract]
    public class AeanAnzeige
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public byte PosRef { get; set; }

        [DataMember]
        public string Groesse { get; set; }
    }
}
