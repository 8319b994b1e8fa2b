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
        [DataMember] public int agru_artnr { get; set; }
        /// <summary>Die Artikelnummer (agru_artnr) für Meldungen.</summary>
        public int agru_anr => agru_artnr;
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
        [DataMember] public DateTime? agru_editdat { get; set; }
        [DataMember] public DateTime? agru_deldat { get; set; }
    }
}
