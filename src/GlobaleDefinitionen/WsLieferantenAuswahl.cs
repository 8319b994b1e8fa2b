using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Lieferant aus der Suche im Webkatalog, ergänzt um Kurzbezeichnung und Lieferantennummer
    /// des eigenen Lieferantenstamms (lief).
    /// </summary>
    [DataContract]
    public class WsLieferantenAuswahl
    {
        [DataMember]
        public string Gln { get; set; }

        [DataMember]
        public string Land { get; set; }

        [DataMember]
        public string LieferantenNr { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int WsKey { get; set; }

        [DataMember]
        public string LiefKurz { get; set; }

        [DataMember]
        public string LiefLief { get; set; }
    }
}
