using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lein: die Einstellungen eines Lieferanten (Lieferant 0: für alle).
    /// </summary>
    [DataContract]
    public class Lein : AbbildungBasis
    {
        [DataMember] public byte lein_mandant { get; set; }
        [DataMember] public int lein_key_lief { get; set; }
        [DataMember] public int lein_key_vert { get; set; }
        [DataMember] public int lein_eans_nach_x_monaten_loeschen { get; set; }
        [DataMember] public bool lein_bemerkungsfeld { get; set; }
        [DataMember] public bool lein_bestnr_modell_tausch { get; set; }
        [DataMember] public string lein_default_farb { get; set; }
        [DataMember] public string lein_default_matr { get; set; }
        [DataMember] public string lein_default_wgru { get; set; }
        [DataMember] public bool lein_farbid_lief_hinter_bestnr { get; set; }
        [DataMember] public bool lein_mapping_fedas_auf_eas { get; set; }
        [DataMember] public byte lein_stellen_farbid { get; set; }
        [DataMember] public bool lein_wgru_keine_umsetzung { get; set; }
        [DataMember] public bool lein_vksoll_in_vkmond { get; set; }
        [DataMember] public bool lein_vksoll_aus_pricat { get; set; }
        [DataMember] public bool lein_eckpreisrundung { get; set; }
    }
}
