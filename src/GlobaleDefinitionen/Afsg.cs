using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle afsg: eine Größenposition eines Festsortiments.
    /// </summary>
    [DataContract]
    public class Afsg : AbbildungBasis, IGroessenposition
    {
        [DataMember] public byte afsg_mandant { get; set; }
        [DataMember] public int afsg_key_agru { get; set; }
        [DataMember] public byte afsg_key_aaus { get; set; }
        [DataMember] public short afsg_sortiment { get; set; }
        [DataMember] public byte afsg_pos_ref { get; set; }
        [DataMember] public int afsg_menge { get; set; }
        [DataMember] public decimal afsg_ek_brutto { get; set; }
    
        /// <summary>Die Größe (afsg_pos_ref).</summary>
        public int Key => afsg_pos_ref;

        /// <summary>Die Menge der Größe im Sortiment (afsg_menge).</summary>
        public int Menge => afsg_menge;
    }
}
