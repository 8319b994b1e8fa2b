using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle kurs: der Kurs von einer Währung in eine andere (1 kurs_waervon = kurs_kurs
    /// kurs_waerin), allgemein (Saison 0) oder für eine Saison.
    /// </summary>
    [DataContract]
    public class Kurs : AbbildungBasis
    {
        [DataMember] public byte kurs_mandant { get; set; }
        [DataMember] public string kurs_waervon { get; set; }
        [DataMember] public string kurs_waerin { get; set; }
        [DataMember] public int kurs_key_saison { get; set; }
        [DataMember] public decimal kurs_kurs { get; set; }

        /// <summary>Die Saison, für die der Kurs ermittelt wurde.</summary>
        public int KeySaison { get; set; }
    }
}
