using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle nose: die NOS-Einstellung (automatische Nachbestellung) eines Lieferanten, mit
    /// Kurzname und ILN des Lieferanten aus lief.
    /// </summary>
    [DataContract]
    public class Nose : AbbildungBasis
    {
        [DataMember] public byte nose_mandant { get; set; }
        [DataMember] public int nose_key_lief { get; set; }
        [DataMember] public bool nose_aktiv { get; set; }
        /// <summary>Wann bestellt wird (NoseFrequenz).</summary>
        [DataMember] public byte nose_frequenz { get; set; }
        [DataMember] public DateTime? nose_datum_letzte_ausfuehrung { get; set; }
        [DataMember] public bool nose_montag { get; set; }
        [DataMember] public bool nose_dienstag { get; set; }
        [DataMember] public bool nose_mittwoch { get; set; }
        [DataMember] public bool nose_donnerstag { get; set; }
        [DataMember] public bool nose_freitag { get; set; }
        [DataMember] public bool nose_samstag { get; set; }
        [DataMember] public bool nose_sonntag { get; set; }
        /// <summary>Die Bestelleigenschaft neuer Aufträge.</summary>
        [DataMember] public string nose_beig { get; set; }
        [DataMember] public int? nose_key_fili_lieferort { get; set; }
        /// <summary>In einen noch offenen Auftrag des Lieferanten buchen.</summary>
        [DataMember] public bool nose_offene_auftraege_nutzen { get; set; }
        /// <summary>1: belieferte Filialen, 2: disponierte Filialen starten einen Artikel.</summary>
        [DataMember] public byte nose_artikel_startvorgang { get; set; }
        /// <summary>Offene Dispositionen zählen zum Bestand.</summary>
        [DataMember] public bool nose_dispo_ist_bestand { get; set; }
        /// <summary>Leihgaben (Auswahl) zählen zum Bestand.</summary>
        [DataMember] public bool nose_auswahl_ist_bestand { get; set; }
        [DataMember] public int nose_bestand_tage_lieferverzug { get; set; }
        [DataMember] public int nose_bestand_tage_bis_lieferung { get; set; }
        [DataMember] public int nose_liefertermin_heute_plus { get; set; }
        [DataMember] public decimal nose_mindestauftragswert { get; set; }
        [DataMember] public decimal nose_maximalauftragswert { get; set; }
        [DataMember] public bool nose_auftrag_anlegen_wenn_mindestwert_unterschritten { get; set; }
        [DataMember] public bool nose_auftrag_anlegen_wenn_maximalwert_ueberschritten { get; set; }
        /// <summary>Auf die Verpackungseinheit aufrunden (sonst abrunden).</summary>
        [DataMember] public bool nose_vpe_aufrunden { get; set; }

        /// <summary>Aus lief, keine Spalte von nose.</summary>
        [DataMember] public string lief_kurz { get; set; }
        /// <summary>Aus lief, keine Spalte von nose.</summary>
        [DataMember] public string lief_ilnummer { get; set; }

        /// <summary>
        /// Der Liefertermin einer Bestellung von heute: heute plus nose_liefertermin_heute_plus Tage.
        /// </summary>
        public DateTime Liefertermin
        {
            get { return DateTime.Today.AddDays(nose_liefertermin_heute_plus); }
        }
    }
}
