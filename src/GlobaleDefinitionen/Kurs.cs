using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Wechselkurs (Tabelle kurs): 1 Einheit kurs_waervon sind kurs_kurs Einheiten
    /// kurs_waerin, gültig von kurs_ab bis kurs_bis, allgemein (Saison 0) oder für eine Saison.
    /// </summary>
    [DataContract]
    public class Kurs : AbbildungBasis
    {
        [DataMember] public byte kurs_mandant { get; set; }
        [DataMember] public int kurs_key_kurs { get; set; }
        [DataMember] public string kurs_waervon { get; set; }
        [DataMember] public string kurs_waerin { get; set; }
        [DataMember] public decimal kurs_kurs { get; set; }
        [DataMember] public DateTime? kurs_ab { get; set; }
        [DataMember] public DateTime? kurs_bis { get; set; }
        [DataMember] public int kurs_key_saison { get; set; }

        /// <summary>
        /// Die Saison, für die der Kurs ermittelt wurde (kurs_key_saison).
        /// </summary>
        public int KeySaison
        {
            get { return kurs_key_saison; }
            set { kurs_key_saison = value; }
        }
    }
}
