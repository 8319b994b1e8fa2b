using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ob ein Benutzer im Lanvoro-Portal angelegt wurde.
    /// </summary>
    [DataContract]
    public class LanvoroBenutzerStatus
    {
        [DataMember]
        public string Domainlogin { get; set; }

        [DataMember]
        public bool Status { get; set; }
    }
}
