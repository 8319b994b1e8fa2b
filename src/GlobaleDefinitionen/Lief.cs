using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lief: ein Lieferant (oder Hersteller) mit seiner ILN.
    /// </summary>
    [DataContract]
    public class Lief : AbbildungBasis
    {
        [DataMember] public byte lief_mandant { get; set; }
        [DataMember] public int lief_key_lief { get; set; }
        [DataMember] public string lief_ilnummer { get; set; }
        [DataMember] public string lief_kurz { get; set; }
        [DataMember] public string lief_waer { get; set; }
        [DataMember] public string lief_lief { get; set; }
        [DataMember] public int? lief_key_lief_bevorzugt { get; set; }
        [DataMember] public byte? lief_ek_abwicklung { get; set; }
        [DataMember] public decimal? lief_mbw { get; set; }
        /// <summary>Die GLN der Adresse des Lieferanten (Tabelle adre); keine Spalte von lief.</summary>
        public string adre_gln { get; set; }
    }
}
