/*
 * Data contract mapping one wgru row per client (wgru_mandant), with parent group, editor and
 * optional change date.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle wgru: eine Warengruppe; wgru_ober ist die übergeordnete Gruppe.
    /// </summary>
    [DataContract]
    public class Wgru : AbbildungBasis
    {
        [DataMember] public byte wgru_mandant { get; set; }
        [DataMember] public string wgru_warengrp { get; set; }
        [DataMember] public string wgru_bez { get; set; }
        /// <summary>
        /// Holds the group code of the parent, so groups form a tree through this string.
        /// </summary>
        [DataMember] public string wgru_ober { get; set; }
        [DataMember] public byte wgru_editor { get; set; }
        /// <summary>
        /// Nullable, so a row can exist without a change date.
        /// </summary>
        [DataMember] public DateTime? wgru_editdat { get; set; }
        [DataMember] public short? wgru_key_mwkz { get; set; }
    }
}
