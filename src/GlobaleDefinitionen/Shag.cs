/*
 * Maps one row of table shag as a data contract. The row is keyed by mandant and the agru/aaus
 * article pair and holds the shop text.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle shag: der Shop-Langtext einer Artikelausführung.
    /// </summary>
    [DataContract]
    public class Shag : AbbildungBasis
    {
        [DataMember] public byte shag_mandant { get; set; }
        [DataMember] public int shag_key_agru { get; set; }
        [DataMember] public byte shag_key_aaus { get; set; }
        /// <summary>
        /// ShopDaten carries a Shag as its Artikel.
        /// </summary>
        [DataMember] public string shag_memo { get; set; }
    }
}
