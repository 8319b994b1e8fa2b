using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Wert einer Auswertung für die Startseite: eine Zahl (Wert) oder ein Text (Kurz) unter
    /// ihrer Bezeichnung.
    /// </summary>
    [DataContract]
    public class HomeUmsatz
    {
        [DataMember]
        public string Bezeichnung { get; set; }

        [DataMember]
        public decimal Wert { get; set; }

        [DataMember]
        public string Kurz { get; set; }
    }
}
