/*
 * Data contract for an article search sent to the web catalogue. The list, string and nullable
 * members are the search criteria. KundenGln and KundenNr carry the customer's data in encrypted
 * form.
 */
using System;
using System.Runtime.Serialization;
using GlobaleDefinitionen.WebService;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Angaben einer Artikelsuche, wie sie an den Webkatalog gehen (SuchParameterKopierer);
    /// KundenGln und KundenNr verschlüsselt.
    /// </summary>
    [DataContract]
    public class WsArtikelListenSuchParameter : IWebServiceParameter
    {
        /// <summary>
        /// Lets one search cover several EANs at once; a null array and an empty array are distinct
        /// values on the wire.
        /// </summary>
        [DataMember]
        public string[] Eanliste { get; set; }

        [DataMember]
        public string BestNr { get; set; }

        [DataMember]
        public string LiefHerstGln { get; set; }

        [DataMember]
        public string CountryId { get; set; }

        [DataMember]
        public string Warengruppe { get; set; }

        [DataMember]
        public string Fedas { get; set; }

        [DataMember]
        public string Katalog { get; set; }

        [DataMember]
        public string KundenGln { get; set; }

        [DataMember]
        public string KundenNr { get; set; }

        /// <summary>
        /// Nullable, so a search without a delivery date can be told apart from one with a date.
        /// </summary>
        [DataMember]
        public DateTime? Liefertermin { get; set; }

        /// <summary>
        /// A bool? has three states, so null can leave NOS capability out of the criteria.
        /// </summary>
        [DataMember]
        public bool? NosFaehig { get; set; }

        /// <summary>
        /// A string here, while KatalogArtikelKatalog.SaisonJahr is a short.
        /// </summary>
        [DataMember]
        public string SaisonJahr { get; set; }

        [DataMember]
        public string JzKz { get; set; }

        [DataMember]
        public string Modell { get; set; }

        [DataMember]
        public string HandelsmarkenBez { get; set; }

        [DataMember]
        public string Saisonbezeichnung { get; set; }

        /// <summary>
        /// Nullable, so the search can run without a change date.
        /// </summary>
        [DataMember]
        public DateTime? LetzteArtikelAenderung { get; set; }

        [DataMember]
        public string Ausfuehrung { get; set; }
    }
}
