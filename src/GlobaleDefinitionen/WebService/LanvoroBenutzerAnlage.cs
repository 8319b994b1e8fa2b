/*
 * Data contract for one user to be created in the portal, sent as an entry of
 * LanvoroBenutzerAnlageParameter.Benutzer.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Benutzer, der im Lanvoro-Portal angelegt werden soll.
    /// </summary>
    [DataContract]
    public class LanvoroBenutzerAnlage
    {
        /// <summary>
        /// LanvoroBenutzerStatus carries the same Domainlogin field alongside its creation flag.
        /// </summary>
        [DataMember]
        public string Domainlogin { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Passwort { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Vorname { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A bool, so a missing value deserializes as false.
        /// </summary>
        [DataMember]
        public bool Aktiv { get; set; }
    }
}
