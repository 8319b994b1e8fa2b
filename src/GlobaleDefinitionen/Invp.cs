using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle invp: eine Position einer eingelesenen Rechnung.
    /// </summary>
    [DataContract]
    public class Invp : AbbildungBasis
    {
        [DataMember] public byte invp_mandant { get; set; }
        [DataMember] public int invp_key_invp { get; set; }
        [DataMember] public int invp_key_invk { get; set; }
        [DataMember] public string invp_ean { get; set; }
        [DataMember] public decimal invp_menge { get; set; }
        [DataMember] public decimal invp_preis { get; set; }
        /// <summary>Die Bestellnummer des Händlers (der Position, sonst des Kopfsatzes der Datei).</summary>
        [DataMember] public string invp_auftragsnummer_kunde { get; set; }
        /// <summary>Die Position der Lieferavis (dadp), der die Rechnungsposition zugeordnet ist.</summary>
        [DataMember] public int? invp_key_dadp { get; set; }
        /// <summary>0 offen, 1 einem Wareneingang zugeordnet (InvpImplementation.Status*).</summary>
        [DataMember] public byte invp_status { get; set; }
    }
}
