using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Eckpreislage (Tabelle akep): Verkaufspreise von akep_von bis akep_bis in der Währung
    /// akep_waer werden auf den Eckpreis akep_eckpreis gesetzt.
    /// </summary>
    [DataContract]
    public class Akep : AbbildungBasis
    {
        [DataMember] public byte akep_mandant { get; set; }
        [DataMember] public int akep_key_akep { get; set; }
        [DataMember] public string akep_waer { get; set; }
        [DataMember] public decimal akep_von { get; set; }
        [DataMember] public decimal akep_bis { get; set; }
        [DataMember] public decimal akep_eckpreis { get; set; }
    }
}
