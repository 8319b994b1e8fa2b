/*
 * Maps one row of table kond for serialization: a condition group of the article master data, with
 * its code, name and discount.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle kond: die Konditionsgruppen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Kond : AbbildungBasis
    {
        [DataMember] public byte kond_mandant { get; set; }
        [DataMember] public int kond_key_kond { get; set; }
        [DataMember] public string kond_kond { get; set; }
        [DataMember] public string kond_bez { get; set; }
        /// <summary>
        /// KonditionFilterParameter can replace this stored discount with its own percentage.
        /// </summary>
        [DataMember] public decimal kond_rabatt { get; set; }
    }
}
