using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle edex: die EDI-Übertragungen einer Bestellung an einen Lieferanten, jede mit ihrer
    /// laufenden Wiederholungsnummer.
    /// </summary>
    [DataContract]
    public class Edex : AbbildungBasis
    {
        [DataMember] public byte edex_mandant { get; set; }
        [DataMember] public int edex_bestnr { get; set; }
        [DataMember] public int edex_key_lief { get; set; }
        [DataMember] public int edex_wiederholung { get; set; }
    }
}
