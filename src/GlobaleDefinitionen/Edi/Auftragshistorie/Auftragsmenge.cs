/*
 * Holds one size row of an order item: its quantity, open quantity and unit prices, with the row
 * totals worked out by multiplying Menge by each unit price. The totals have no DataMember, so the
 * data contract does not carry them; they are computed from the current values on every read.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Menge und Stückpreise einer Größe einer Auftragsposition (eine Zeile bpag).
    /// </summary>
    [DataContract]
    public class Auftragsmenge
    {
        [DataMember] public byte PosRef { get; set; }
        [DataMember] public string Groesse { get; set; }
        [DataMember] public decimal Menge { get; set; }
        /// <summary>Bestellt, aber noch nicht eingegangen.</summary>
        [DataMember] public decimal Offen { get; set; }
        [DataMember] public decimal EkBrutto { get; set; }
        [DataMember] public decimal EkNetto { get; set; }
        [DataMember] public decimal EkLief { get; set; }
        [DataMember] public decimal EkKosten { get; set; }
        [DataMember] public decimal VkSollBrutto { get; set; }
        [DataMember] public decimal MengeDifferenz { get; set; }

        /// <summary>
        /// Example: Menge 3 and EkBrutto 12.50 give 37.50. A negative Menge gives a negative total,
        /// and Menge 0 gives 0 whatever the price.
        /// </summary>
        public decimal GesamtEkBrutto
        {
            get { return Menge * EkBrutto; }
        }

        public decimal GesamtEkNetto
        {
            get { return Menge * EkNetto; }
        }

        public decimal GesamtEkKosten
        {
            get { return Menge * EkKosten; }
        }

        public decimal GesamtVkSollBrutto
        {
            get { return Menge * VkSollBrutto; }
        }
    }
}
