/*
 * Serializable data contract for one fixed assortment of a catalogue article, with its quantity,
 * EAN and positions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein Festsortiment eines Katalogartikels: Kennung, Menge und Positionen.
    /// </summary>
    [DataContract]
    public class KatalogFestsortiment
    {
        [DataMember]
        public string SortimentsID { get; set; }

        [DataMember]
        public int Menge { get; set; }

        [DataMember]
        public string Ean { get; set; }

        /// <summary>
        /// Each position carries its own EAN, quantity and reduced purchase price;
        /// DataContractSerializer leaves the list null when the message omits it.
        /// </summary>
        [DataMember]
        public List<KatalogFestsortimentPosition> Positionen { get; set; }
    }
}
