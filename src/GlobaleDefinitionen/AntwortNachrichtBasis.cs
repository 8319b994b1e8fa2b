using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Gemeinsamer Teil der Antwortnachrichten: Fehlerobjekt und Fehlermeldung.
    /// </summary>
    [DataContract]
    public abstract class AntwortNachrichtBasis
    {
        [DataMember]
        public FehlerObjekt Fehler { get; set; }

        [DataMember]
        public string Fehlermeldung { get; set; }

        /// <summary>
        /// Fehler liegt vor, wenn das Fehlerobjekt Meldungen hat oder eine Fehlermeldung gesetzt ist.
        /// </summary>
        public bool HatFehler()
        {
            return (Fehler != null && Fehler.HatFehler()) || !string.IsNullOrEmpty(Fehlermeldung);
        }
    }
}
