/*
 * Data contract for one abes row. The minimum and maximum stock are nullable, so no limit can be
 * told apart from 0, while the quantity fields are plain decimals that default to 0.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle abes: Mindest- und Höchstbestand eines Artikels je Filiale und Größe (NOS).
    /// </summary>
    [DataContract]
    public class Abes : AbbildungBasis
    {
        [DataMember] public byte abes_mandant { get; set; }
        /// <summary>
        /// These keys have the same types as Aaus.aaus_key_agru and aaus_key_aaus: an int and a
        /// byte.
        /// </summary>
        [DataMember] public int abes_key_agru { get; set; }
        [DataMember] public byte abes_key_aaus { get; set; }
        [DataMember] public int abes_key_fili { get; set; }
        [DataMember] public byte abes_pos_ref { get; set; }
        [DataMember] public decimal? abes_min_best { get; set; }
        [DataMember] public decimal? abes_max_best { get; set; }
        [DataMember] public decimal abes_m_bestand { get; set; }
        [DataMember] public decimal abes_m_transfer { get; set; }
        [DataMember] public decimal abes_m_leihgabe { get; set; }
        [DataMember] public decimal abes_m_dispo { get; set; }
        [DataMember] public decimal abes_m_bestellt { get; set; }
        [DataMember] public decimal abes_m_eingang { get; set; }
        [DataMember] public DateTime? abes_editdat { get; set; }
        /// <summary>
        /// A second nullable edit date, kept apart from abes_editdat.
        /// </summary>
        [DataMember] public DateTime? abes_editdat_nos { get; set; }

        /// <summary>Aus nosl (HoleAlleNosDaten): der Artikel braucht keinen Startvorgang.</summary>
        [DataMember] public bool nosl_ohne_startvorgang { get; set; }
    }
}
