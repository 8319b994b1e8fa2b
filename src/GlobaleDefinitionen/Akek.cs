using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Einkaufskonditionsgruppe eines Lieferanten (Tabelle akek): Rabatt akek_rabatt für
    /// Konditionsgruppe und Warengruppe (0/leer = alle).
    /// </summary>
    [DataContract]
    public class Akek : AbbildungBasis
    {
        [DataMember] public byte akek_mandant { get; set; }
        [DataMember] public int akek_key_akek { get; set; }
        [DataMember] public int akek_key_lief { get; set; }
        [DataMember] public int akek_key_kond { get; set; }
        [DataMember] public string akek_warengrp { get; set; }
        [DataMember] public decimal akek_rabatt { get; set; }
    }
}
