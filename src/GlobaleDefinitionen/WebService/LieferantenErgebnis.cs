using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Antwort des Lieferantendienstes: Code und Text des Ausgangs, die Treffer einer Suche
    /// (Suchergebnis) oder die vollständigen Lieferanten (Lieferanten).
    /// </summary>
    [DataContract]
    public class LieferantenErgebnis
    {
        [DataMember]
        public ErgebnisCodes ErgebnisCode { get; set; }

        [DataMember]
        public string ErgebnisText { get; set; }

        [DataMember]
        public List<LieferantenSuche> Suchergebnis { get; set; }

        [DataMember]
        public List<WsLieferant> Lieferanten { get; set; }
    }
}
