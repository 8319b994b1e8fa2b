using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle dipr: ein Katalogartikel eines Imports (Importart, Satz und Ausführung) mit seiner
    /// EAN.
    /// </summary>
    [DataContract]
    public class Dipr : AbbildungBasis
    {
        [DataMember] public byte dipr_mandant { get; set; }
        [DataMember] public int dipr_key_dimk { get; set; }
        [DataMember] public string dipr_imp_art { get; set; }
        [DataMember] public int dipr_SatzNr { get; set; }
        [DataMember] public int dipr_ausfuehrung { get; set; }
        [DataMember] public string dipr_eannr { get; set; }
    }
}
