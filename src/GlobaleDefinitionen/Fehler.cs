/*
 * Holds one error message, the field it concerns and a classifying number.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine einzelne Fehlermeldung eines FehlerObjekts.
    /// </summary>
    [DataContract]
    public class Fehler
    {
        [DataMember]
        public string Fehlermeldung { get; set; }

        [DataMember]
        public string Feld { get; set; }

        [DataMember]
        public FehlerNummer Nummer { get; set; }

        /// <summary>
        /// Only the message text is returned, so Feld and Nummer never show in string output.
        /// </summary>
        public override string ToString()
        {
            return Fehlermeldung;
        }
    }
}
