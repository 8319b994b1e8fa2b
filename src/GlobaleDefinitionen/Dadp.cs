using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle dadp: eine Position einer eingelesenen Lieferavis.
    /// </summary>
    [DataContract]
    public class Dadp : AbbildungBasis
    {
        [DataMember] public byte dadp_mandant { get; set; }
        [DataMember] public int dadp_key_dadp { get; set; }
        [DataMember] public int dadp_key_dadk { get; set; }
        [DataMember] public string dadp_ean { get; set; }
        [DataMember] public decimal? dadp_menge { get; set; }
        /// <summary>Die Bestellnummer des Händlers zur Position (RFF+ON der Position, sonst des Kopfes).</summary>
        [DataMember] public string dadp_auftragsnummer_kunde { get; set; }
        [DataMember] public DateTime? dadp_nachlieferdatum { get; set; }
        [DataMember] public byte dadp_status { get; set; }
        /// <summary>Der Artikel zur EAN (aean), wenn sie genau einen Barcode trifft; keine Spalte.</summary>
        public int? KeyAgru { get; set; }
        public byte? KeyAaus { get; set; }
        public byte? PosRef { get; set; }
    }
}
