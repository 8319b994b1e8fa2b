using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Das Ergebnis einer Auswertung für die Startseite: ihre Werte.
    /// </summary>
    [DataContract]
    public class ErgebnisUmsatz
    {
        [DataMember]
        public List<HomeUmsatz> Umsaetze { get; set; }
    }
}
