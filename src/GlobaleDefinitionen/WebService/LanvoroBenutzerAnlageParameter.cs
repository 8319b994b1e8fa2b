using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Anlage von Lanvoro-Benutzern: Kundendaten des Mandanten (KundenIln und KundenNr
    /// verschlüsselt) und die anzulegenden Benutzer.
    /// </summary>
    [DataContract]
    public class LanvoroBenutzerAnlageParameter
    {
        [DataMember]
        public string KundenIln { get; set; }

        [DataMember]
        public string KundenNr { get; set; }

        [DataMember]
        public string KundenMitg { get; set; }

        [DataMember]
        public List<LanvoroBenutzerAnlage> Benutzer { get; set; }
    }
}
