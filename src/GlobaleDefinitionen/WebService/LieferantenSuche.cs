/*
 * Data contract for one supplier hit of the catalogue search, delivered in
 * LieferantenErgebnis.Suchergebnis.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Treffer der Lieferantensuche im Webkatalog.
    /// </summary>
    [DataContract]
    public class LieferantenSuche
    {
        [DataMember]
        public string GLN { get; set; }

        [DataMember]
        public string Land { get; set; }

        [DataMember]
        public string LieferantenNr { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Serialized under the member name ws_key, unlike the WsKey member of WsLieferant.
        /// </summary>
        [DataMember]
        public int ws_key { get; set; }
    }
}
