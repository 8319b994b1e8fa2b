/*
 * Maps one row of table sais as a serializable data contract. It holds a season's key, name,
 * season code and date range.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle sais: eine Saison mit Jahreszeitkennzeichen (1 Frühjahr/Sommer, 2 Herbst/Winter, 3 sonstige) und Zeitraum.
    /// </summary>
    [DataContract]
    public class Sais : AbbildungBasis
    {
        [DataMember] public byte sais_mandant { get; set; }
        [DataMember] public int sais_key_saison { get; set; }
        [DataMember] public string sais_bez { get; set; }
        [DataMember] public int sais_jzkz { get; set; }
        /// <summary>
        /// Both bounds are non-nullable, so every season has a start date and an end date.
        /// </summary>
        [DataMember] public DateTime sais_von { get; set; }
        [DataMember] public DateTime sais_bis { get; set; }
        [DataMember] public bool sais_neuanlage { get; set; }
        [DataMember] public string sais_saison { get; set; }
    }
}
