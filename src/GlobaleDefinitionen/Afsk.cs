/*
 * Carries the header of one fixed assortment of an article variant; its mandant, agru, aaus and
 * sortiment keys match in type those of the afsg positions that ArtikelSortiment keeps beside it.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle afsk: Kopf eines Festsortiments einer Artikelausführung.
    /// </summary>
    [DataContract]
    public class Afsk : AbbildungBasis
    {
        [DataMember] public byte afsk_mandant { get; set; }
        [DataMember] public int afsk_key_agru { get; set; }
        [DataMember] public byte afsk_key_aaus { get; set; }
        [DataMember] public short afsk_sortiment { get; set; }
        [DataMember] public string afsk_bez { get; set; }
        [DataMember] public int afsk_menge { get; set; }
        [DataMember] public string afsk_eannr { get; set; }
    }
}
