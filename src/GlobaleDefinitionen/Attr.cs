/*
 * Holds the attributes of one article variant as a data contract. Colour, material and width each
 * appear as an id field and a text field, separate from the display names that ArtikelWeitereDaten
 * carries.
 */
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle attr: die Attribute einer Artikelausführung.
    /// </summary>
    [DataContract]
    public class Attr : AbbildungBasis
    {
        [DataMember] public byte attr_mandant { get; set; }
        [DataMember] public int attr_key_agru { get; set; }
        [DataMember] public byte attr_key_aaus { get; set; }
        [DataMember] public bool attr_oss { get; set; }
        [DataMember] public string attr_herst_artnr { get; set; }
        [DataMember] public string attr_farb_id { get; set; }
        [DataMember] public string attr_farb_bez { get; set; }
        [DataMember] public string attr_ofedas { get; set; }
        [DataMember] public string attr_farb_eas { get; set; }
        [DataMember] public string attr_katalog_bez { get; set; }
        /// <summary>
        /// A plain int, so it reads as 0 when unset, while Akek.akek_key_kond is nullable.
        /// </summary>
        [DataMember] public int attr_key_kond { get; set; }
        [DataMember] public bool attr_zugabefaehig { get; set; }
        /// <summary>
        /// A plain bool with two states; the search parameters use a bool? NosFaehig that can also
        /// stay unset.
        /// </summary>
        [DataMember] public bool attr_nos_faehig { get; set; }
        [DataMember] public string attr_vland { get; set; }
        [DataMember] public string attr_wwsident { get; set; }
        [DataMember] public string attr_prospekt { get; set; }
        [DataMember] public string attr_eveinheit { get; set; }
        /// <summary>
        /// A plain int key like attr_key_kond, so it reads as 0 when unset.
        /// </summary>
        [DataMember] public int attr_key_stkz { get; set; }
        [DataMember] public string attr_lief_artnr { get; set; }
        [DataMember] public string attr_masse { get; set; }
        [DataMember] public string attr_matr_bez { get; set; }
        [DataMember] public string attr_matr_id { get; set; }
        [DataMember] public string attr_oeas { get; set; }
        [DataMember] public string attr_selviro_lieferantenanr { get; set; }
        [DataMember] public bool attr_sortiert { get; set; }
        [DataMember] public string attr_vertriebsstatus { get; set; }
        [DataMember] public string attr_weite_bez { get; set; }
        [DataMember] public string attr_weite_id { get; set; }
        /// <summary>
        /// The only nullable value-type field here, so a variant can have no attr_ek_abwicklung
        /// value at all rather than 0.
        /// </summary>
        [DataMember] public byte? attr_ek_abwicklung { get; set; }
    }
}
