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
        /// <summary>Einkaufspreise aus Auftragsbestätigungen als neue Preisstufe übernehmen.</summary>
        [DataMember] public bool lein_ek_uebernehmen { get; set; }
        /// <summary>Der bestätigte EK brutto ändert die Disposition nicht.</summary>
        [DataMember] public bool lein_keine_ekbrutto_aenderung { get; set; }
        /// <summary>Der bestätigte EK netto ändert die Disposition nicht.</summary>
        [DataMember] public bool lein_keine_eknetto_aenderung { get; set; }
        /// <summary>Auftragsbestätigungen des Lieferanten nicht verarbeiten.</summary>
        [DataMember] public bool lein_keine_ordrsp { get; set; }
        /// <summary>Änderungen von Auftragsbestätigungen des Lieferanten nicht verarbeiten.</summary>
        [DataMember] public bool lein_keine_ordrspaenderung { get; set; }
        /// <summary>Die Filiale, an die der Lieferant liefert, wenn die Bestätigung keine nennt.</summary>
        [DataMember] public int lein_lieferort { get; set; }
        /// <summary>Der Lieferant teilt Aufträge je Filiale (Auftragsnummer "NV#Nr#Filiale").</summary>
        [DataMember] public bool lein_auftragssplitting { get; set; }
        /// <summary>Der Lieferant schickt Auftragsnummern in der Form von Lego.</summary>
        [DataMember] public bool lein_lego { get; set; }
        [DataMember] public bool lein_vksoll_in_vkmond { get; set; }
        [DataMember] public bool lein_vksoll_aus_pricat { get; set; }
        [DataMember] public bool lein_eckpreisrundung { get; set; }
    }
}
