/*
 * Holds one article's base data as a serializable record of column properties. agru_anr turns the
 * article number into text, and two setter methods write fields that belong together: the season
 * text with its key, and the FEDAS group.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle agru: die Grunddaten eines Artikels.
    /// </summary>
    [DataContract]
    public class Agru : AbbildungBasis
    {
        [DataMember] public byte agru_mandant { get; set; }
        [DataMember] public int agru_key_agru { get; set; }
        /// <summary>
        /// Source of agru_anr, which formats it with the invariant culture so that the text does
        /// not depend on the thread's current culture.
        /// </summary>
        [DataMember] public int agru_artnr { get; set; }
        /// <summary>Die Artikelnummer (agru_artnr) für Meldungen.</summary>
        public string agru_anr => agru_artnr.ToString(System.Globalization.CultureInfo.InvariantCulture);
        [DataMember] public string agru_risiko { get; set; }
        [DataMember] public DateTime agru_anlagedatum { get; set; }
        [DataMember] public bool agru_schaufensterartikel { get; set; }
        [DataMember] public int agru_key_gebe { get; set; }
        [DataMember] public int agru_key_lief { get; set; }
        [DataMember] public int agru_key_herst { get; set; }
        [DataMember] public string agru_trademark { get; set; }
        [DataMember] public string agru_libez { get; set; }
        [DataMember] public string agru_warengrp { get; set; }
        [DataMember] public string agru_gg { get; set; }
        [DataMember] public int agru_key_saison { get; set; }
        [DataMember] public int? agru_jzkz { get; set; }
        [DataMember] public short agru_key_mwkz { get; set; }
        /// <summary>
        /// Nullable, unlike agru_anlagedatum, so a row may carry no edit date; agru_deldat below
        /// works the same way.
        /// </summary>
        [DataMember] public DateTime? agru_editdat { get; set; }
        [DataMember] public DateTime? agru_deldat { get; set; }
        [DataMember] public string agru_matchcode { get; set; }
        [DataMember] public bool agru_edi_artikel { get; set; }
        [DataMember] public string agru_ursprungsland { get; set; }
        /// <summary>
        /// Nullable, while agru_key_lief is a plain int that reads as 0 when unset.
        /// </summary>
        [DataMember] public int? agru_key_lief_bevorzugt { get; set; }
        [DataMember] public decimal agru_vpe1 { get; set; }
        [DataMember] public decimal agru_vpe2 { get; set; }
        [DataMember] public decimal agru_vpe3 { get; set; }
        [DataMember] public decimal agru_vpe4 { get; set; }
        [DataMember] public decimal agru_vpe5 { get; set; }
        [DataMember] public decimal agru_vpe6 { get; set; }
        [DataMember] public string agru_bez { get; set; }
        [DataMember] public string agru_branche { get; set; }
        [DataMember] public string agru_erlebnis { get; set; }
        [DataMember] public int agru_key_lief_gh { get; set; }
        [DataMember] public string agru_limod { get; set; }
        [DataMember] public bool agru_manueller_artikel { get; set; }
        [DataMember] public string agru_memo { get; set; }
        [DataMember] public string agru_fedas { get; set; }
        /// <summary>
        /// SetzeArtikelsaison writes this together with agru_key_saison; assigning either property
        /// directly leaves the other as it was.
        /// </summary>
        [DataMember] public string agru_saison { get; set; }

        /// <summary>
        /// Setzt Saison und Saisonschlüssel zusammen.
        /// </summary>
        public void SetzeArtikelsaison(string saison, int keySaison)
        {
            // Both values are stored as given, with no check, so a null season or a key of 0
            // passes through unchanged.
            agru_saison = saison;
            agru_key_saison = keySaison;
        }

        /// <summary>
        /// Setzt die FEDAS-Warengruppe des Artikels.
        /// </summary>
        public void SetzeFedas(string fedas)
        {
            // Plain assignment; null or empty text is kept as it is.
            agru_fedas = fedas;
        }
    }
}
