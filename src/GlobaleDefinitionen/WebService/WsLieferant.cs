/*
 * Data contract for a complete supplier record, delivered in LieferantenErgebnis.Lieferanten.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Lieferant des Webkatalogs mit seinen Stammdaten.
    /// </summary>
    [DataContract]
    public class WsLieferant
    {
        /// <summary>
        /// The only numeric member; it deserializes as 0 when absent.
        /// </summary>
        [DataMember]
        public int WsKey { get; set; }

        [DataMember]
        public string Gln { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string LieferantenNr { get; set; }

        [DataMember]
        public string Land { get; set; }
    }
}
