using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle kums: Umsetzung einer importierten Bezeichnung (kums_imp_bez) einer Kategorie auf
    /// den Schlüssel der Warenwirtschaft (kums_wawi_key), je Lieferant (kums_key_dimk).
    /// </summary>
    [DataContract]
    public class Kums : AbbildungBasis
    {
        [DataMember] public byte kums_mandant { get; set; }
        [DataMember] public string kums_kategorie { get; set; }
        [DataMember] public string kums_imp_art { get; set; }
        [DataMember] public string kums_key_dimk { get; set; }
        [DataMember] public string kums_imp_bez { get; set; }
        [DataMember] public string kums_wawi_key { get; set; }
        [DataMember] public string kums_wawi_bez { get; set; }
        [DataMember] public string kums_status { get; set; }
        [DataMember] public byte kums_editor { get; set; }
        [DataMember] public DateTime? kums_editdat { get; set; }
    }
}
