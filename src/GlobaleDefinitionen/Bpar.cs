/*
 * Maps one row of bpar, one article position of an order, within the order given by bpar_mandant
 * and bpar_bestnr. The fixed-sortiment fields bpar_fs_* are nullable or strings, so a position
 * without a sortiment can leave them empty.
 */
using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle bpar: eine Artikelposition eines Auftrags (laufende Nummer je Artikel und Liefertermin).
    /// </summary>
    [DataContract]
    public class Bpar : AbbildungBasis
    {
        [DataMember] public byte bpar_mandant { get; set; }
        [DataMember] public int bpar_bestnr { get; set; }
        [DataMember] public short bpar_lfd_nr { get; set; }
        [DataMember] public int bpar_key_agru { get; set; }
        [DataMember] public byte bpar_key_aaus { get; set; }
        [DataMember] public string bpar_katalognr { get; set; }
        [DataMember] public short? bpar_fs_anzahl { get; set; }
        [DataMember] public string bpar_fs_eannr { get; set; }
        [DataMember] public string bpar_fs_name { get; set; }
        [DataMember] public int? bpar_fs_nr { get; set; }
        [DataMember] public decimal bpar_kurs { get; set; }
        [DataMember] public string bpar_waer { get; set; }
        /// <summary>
        /// This field is not nullable; a date up to DatumsHelper.MinDateTime counts as no date.
        /// </summary>
        [DataMember] public DateTime bpar_liefzeit { get; set; }
    }
}
