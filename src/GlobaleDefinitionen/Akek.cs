using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle akek: eine Einkaufskondition (Rabatt akek_rabatt) eines Lieferanten für
    /// Konditionsgruppe und Warengruppe (0/leer = alle); über eine Zuordnung (akez) wird sie einer
    /// Disposition mitgegeben (akek_key_akez 0 = die Stammkonditionen des Lieferanten).
    /// </summary>
    [DataContract]
    public class Akek : AbbildungBasis
    {
        [DataMember] public byte akek_mandant { get; set; }
        [DataMember] public int akek_key_akek { get; set; }
        [DataMember] public int akek_key_akez { get; set; }
        [DataMember] public int akek_key_lief { get; set; }
        [DataMember] public int? akek_key_kond { get; set; }
        [DataMember] public string akek_warengrp { get; set; }
        [DataMember] public string akek_bezeichnung { get; set; }
        [DataMember] public decimal akek_rabatt { get; set; }
        [DataMember] public short akek_reihenfolge { get; set; }
    }
}
