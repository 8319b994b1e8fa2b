using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle kums: ordnet einem Wert eines Lieferanten (Importbezeichnung) je Kategorie (farb,
    /// matr, wgru, weit ...) den Schlüssel und die Bezeichnung der Warenwirtschaft zu.
    /// </summary>
    [DataContract]
    public class Kums : AbbildungBasis
    {
        [DataMember] public byte kums_mandant { get; set; }
        [DataMember] public string kums_kategorie { get; set; }
        [DataMember] public string kums_imp_art { get; set; }
        [DataMember] public int kums_key_dimk { get; set; }
        [DataMember] public string kums_imp_bez { get; set; }
        [DataMember] public string kums_wawi_key { get; set; }
        [DataMember] public string kums_wawi_bez { get; set; }
        [DataMember] public bool kums_status { get; set; }
        [DataMember] public DateTime kums_editdat { get; set; }
        [DataMember] public byte kums_editor { get; set; }
    }
}
