using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Angaben einer Lieferantensuche im Webkatalog: die verschlüsselten Kundendaten und die
    /// Suchfelder. Leere Suchfelder schränken nicht ein; Name sucht als Teil des Namens.
    /// </summary>
    [DataContract]
    public class LieferantenSuchParameter : IWebServiceParameter
    {
        [DataMember]
        public string KundenGln { get; set; }

        [DataMember]
        public string KundenNr { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Gln { get; set; }

        [DataMember]
        public string Land { get; set; }

        [DataMember]
        public string LieferantenNr { get; set; }
    }
}
