/*
 * Maps one row of edem onto a data contract. Each row holds the FTP connection data for one
 * exchange format: host, port, account, and the directories for data and images.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle edem: ein FTP-Server für den Datenaustausch, nach Format.
    /// </summary>
    [DataContract]
    public class Edem : AbbildungBasis
    {
        [DataMember] public byte edem_mandant { get; set; }
        /// <summary>
        /// edem_edem is a decimal, not an integer like the keys of the other tables.
        /// </summary>
        [DataMember] public decimal edem_edem { get; set; }
        [DataMember] public string edem_format { get; set; }
        [DataMember] public string edem_server { get; set; }
        [DataMember] public int edem_port { get; set; }
        [DataMember] public string edem_benutzer { get; set; }
        [DataMember] public string edem_passwort { get; set; }
        [DataMember] public string edem_verzeichnis { get; set; }
        [DataMember] public string edem_bildverzeichnis { get; set; }
    }
}
