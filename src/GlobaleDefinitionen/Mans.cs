/*
 * Maps the client row of table mans for serialization: its number, ILN, sales customer number,
 * currency, country and mans_mitg.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle mans: der Mandant.
    /// </summary>
    [DataContract]
    public class Mans : AbbildungBasis
    {
        [DataMember] public byte mans_mandant { get; set; }
        /// <summary>
        /// This is the client's own ILN, separate from the ILNs carried by Lief and Fili rows.
        /// </summary>
        [DataMember] public string mans_ilnummer { get; set; }
        [DataMember] public string mans_vertriebskundennr { get; set; }
        [DataMember] public string mans_waer { get; set; }
        [DataMember] public string mans_mitg { get; set; }
        [DataMember] public string mans_land { get; set; }
    }
}
